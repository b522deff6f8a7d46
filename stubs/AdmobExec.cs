// Stand-in for the AdMob interstitial service: no ad network is reached from here, so each call only
// writes to the log.
using UnityEngine;

public class AdmobExec : MonoBehaviour
{
    public static AdmobExec instance;

    void Awake()
    {
        instance = this;
    }

    public void InitAdmob()
    {
        Debug.Log("AdMob: InitAdmob");
    }

    public void ShowIntersitial(bool force)
    {
        Debug.Log("AdMob: ShowIntersitial(" + force + ")");
    }
}
