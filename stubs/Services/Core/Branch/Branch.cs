// Stand-in for the Branch deep-linking SDK (platform-neutral part). No link has referred this install,
// so the last session's referring parameters are empty.
using System.Collections.Generic;

namespace BranchXamarinSDK
{
    public interface IBranchBUOSessionInterface
    {
        void InitSessionComplete(BranchUniversalObject buo, BranchLinkProperties blp);

        void SessionRequestError(BranchError error);
    }

    public class Branch
    {
        private static readonly Branch Instance = new Branch();

        public static Branch GetInstance() => Instance;

        public Dictionary<string, object> GetLastReferringParams() => new Dictionary<string, object>();
    }

    /// <summary>The content a link points at (the app reads nothing from it).</summary>
    public class BranchUniversalObject
    {
    }

    /// <summary>The properties of the link that opened the app (the app reads nothing from them).</summary>
    public class BranchLinkProperties
    {
    }

    public class BranchError
    {
        public string ErrorMessage { get; }

        public int ErrorCode { get; }
    }
}
