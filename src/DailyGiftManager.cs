/*
 * Offers a daily gift in exchange for watching a rewarded ad. Init shows the alert with an
 * estimated gift amount. The Yes button starts the ad and closes the alert at once, and the reward
 * itself is granted later in HandleShowResult, which Unity Ads calls with the outcome.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class DailyGiftManager : MonoBehaviour {

	public static DailyGiftManager instance;

	private Transform panelBlack;
	private Transform panelDailyGift;
	private Transform panelAlertDailyGift;
	private Transform panelAnimationTop;


	private Text textMoney;

	void Start () {
		// instance is set and the buttons are wired here, so Init must not be called through
		// instance before this Start has run.
		instance = this;
		Transform canvas = transform.parent.FindChild ("Canvas");
		panelBlack = canvas.FindChild ("PanelBlack");
		panelDailyGift = canvas.FindChild ("PanelDailyGift");
		panelAlertDailyGift = canvas.FindChild ("PanelAlertDailyGift");
		panelAnimationTop = canvas.FindChild ("PanelAnimationTop");

		textMoney = panelAlertDailyGift.FindChild ("TextMoney").GetComponent<Text> ();

		Button b = panelAlertDailyGift.FindChild ("ButtonYes").GetComponent<Button> ();
		b.onClick.AddListener (() => ButtonYesListener ());
		Button b2 = panelAlertDailyGift.FindChild ("ButtonNo").GetComponent<Button> ();
		b2.onClick.AddListener (() => ButtonNoListener ());
	}

	public void Init(){

		// The shown amount is one concert payout plus 60 increments: moneyConcert 100 and
		// moneyIncrement 2 give 220.
		float gift = GlobalVariable.instance.moneyConcert * 1f + GlobalVariable.instance.moneyIncrement * 60f;

		textMoney.text = GlobalVariable.instance.MoneyToString(gift);
		panelBlack.gameObject.SetActive (true);
		panelAlertDailyGift.GetComponent<AnimationController> ().SetActive (true);

	}

	void ButtonYesListener(){
		// If no ad is ready, nothing is shown and no reward follows, but the alert still closes
		// and gameplay regains focus.
		ShowRewardVideo (HandleShowResult);
		ButtonNoListener ();
	}

	void ButtonNoListener(){
		GameplayManager.instance.Focus (GameplayManager.FOCUS.GAMEPLAY);
		panelBlack.gameObject.SetActive (false);
		panelAlertDailyGift.GetComponent<AnimationController> ().SetActive (false);
		AudioManager.instance.AudioButton ();
	}

	bool ShowRewardVideo(System.Action<ShowResult> handle) {
		if (Advertisement.IsReady()) {
			var options = new ShowOptions { resultCallback = handle };
			Advertisement.Show("rewardedVideo", options);
			return true;
		}
		return false;
	}

	private void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
			// Only a finished ad grants the gift; skipped and failed results just report through
			// DebugManager and play the refusal sound.
			case ShowResult.Finished:
			Debug.Log("Video completed. Offer a reward to the player.");
            GlobalVariable.instance.ClaimDailyGift();
            panelAnimationTop.FindChild("Coin").GetComponent<Animator>().Play("Payday");
            panelAnimationTop.FindChild("Diamond").GetComponent<Animator>().Play("Payday");
            panelDailyGift.GetComponent<AnimationController>().SetActive(false);
            DebugManager.instance.Debug("\"ADS Success!\"\n(Reward added..)");
            AudioManager.instance.AudioBuy();
			break;
			case ShowResult.Skipped:
			Debug.LogWarning("Video was skipped.");
            DebugManager.instance.Debug("\"ADS Skipped\"\n(You didn't get the reward..)");
            AudioManager.instance.AudioNo();
			break;
			case ShowResult.Failed:
			Debug.LogError("Video failed to show.");
            DebugManager.instance.Debug("\"ADS Error\"\n(Check internet connection..)");
            AudioManager.instance.AudioNo();
            break;
		}
	}
}
