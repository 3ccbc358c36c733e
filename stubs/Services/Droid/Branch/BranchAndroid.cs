// Stand-in for the Branch SDK's Android entry point (BranchXamarinSDK.BranchAndroid). There is no link
// service on the stand-in phone: a session starts at once with no referring link.
using Android.App;

namespace BranchXamarinSDK
{
    public static class BranchAndroid
    {
        public static Branch GetAutoInstance(Application application) => Branch.GetInstance();

        /// <summary>Opens the session for the activity and reports it complete (empty link data).</summary>
        public static void Init(Activity activity, string branchKey, IBranchBUOSessionInterface callback)
            => callback?.InitSessionComplete(new BranchUniversalObject(), new BranchLinkProperties());
    }
}
