/*
 * Shares the app's market link through FB.ShareLink and settles the result in HandleShareResult. A
 * cancel only gets a message and the no sound; any other result pays, plays Payday on the top coin
 * and diamond, and hides the share panel.
 */
using UnityEngine;
using Facebook.Unity;

/// <summary>
/// The daily Facebook share: a completed share pays through GlobalVariable.ClaimFacebookShare and
/// hides the share panel until the next claim opens.
/// </summary>
public class FACEBOOK : MonoBehaviour {

	public static FACEBOOK instance;

	private Transform panelFacebookShare;
	private Transform panelAnimationTop;

	void Awake () {
		instance = this;
	}

	void Start () {
		// Canvas is found as a sibling, so this component must sit on a direct child of the scene
		// root, as it does on GameManager.
		Transform canvas = transform.parent.FindChild ("Canvas");
		panelFacebookShare = canvas.FindChild ("PanelFacebookShare");
		panelAnimationTop = canvas.FindChild ("PanelAnimationTop");
	}

	public void FaceBookShare () {
		FB.ShareLink ("market://details?id=" + Application.bundleIdentifier, HandleShareResult);
	}

	private void HandleShareResult (ShareResult result) {
		if (result.Cancelled) {
			DebugManager.instance.Debug ("\"Share Cancelled\"\n(You didn't get the reward..)");
			AudioManager.instance.AudioNo ();
			return;
		}
		GlobalVariable.instance.ClaimFacebookShare ();
		panelAnimationTop.FindChild ("Coin").GetComponent<Animator> ().Play ("Payday");
		panelAnimationTop.FindChild ("Diamond").GetComponent<Animator> ().Play ("Payday");
		panelFacebookShare.GetComponent<AnimationController> ().SetActive (false);
		DebugManager.instance.Debug ("\"Share Success!\"\n(Reward added..)");
		AudioManager.instance.AudioBuy ();
	}
}
