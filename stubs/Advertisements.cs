// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no ad network is reached from here.
// An ad is always ready and a shown ad ends Finished; only a test's own call sets ready or result
// otherwise.
namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public System.Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool ready = true;
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady() { return ready; }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Ads: showing " + placementId + ", ends " + result);
            options.resultCallback(result);
        }
    }
}
