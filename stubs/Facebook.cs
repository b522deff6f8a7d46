// Stand-in for the Facebook share dialog: Facebook is not reached from here. A share completes; only a
// test's own call makes it cancelled.

namespace Facebook.Unity
{
    public class ShareResult
    {
        public bool Cancelled;
    }

    public static class FB
    {
        public static bool cancel;

        public static void ShareLink(string contentURL, System.Action<ShareResult> callback)
        {
            UnityEngine.Debug.Log("Facebook: sharing " + contentURL);
            callback(new ShareResult { Cancelled = cancel });
        }
    }
}
