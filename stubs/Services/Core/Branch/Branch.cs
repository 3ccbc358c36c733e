// Stand-in for the Branch deep-linking SDK (platform-neutral part). The referring parameters of the
// last session are whatever a test hands to SetLastReferringParams (the Android part hands none).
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
        private Dictionary<string, object> _lastReferringParams = new Dictionary<string, object>();

        public static Branch GetInstance() => Instance;

        public Dictionary<string, object> GetLastReferringParams()
        {
            lock (this) return new Dictionary<string, object>(_lastReferringParams);
        }

        public void SetLastReferringParams(IDictionary<string, object> referringParams)
        {
            lock (this) _lastReferringParams = new Dictionary<string, object>(referringParams ?? new Dictionary<string, object>());
        }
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
