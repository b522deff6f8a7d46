/*
 * Runs a five-star rating popup. Start finds the canvas panels and wires up the star and OK
 * buttons. Init opens the popup with the OK button hidden. A star tap records the rating, updates
 * the label and star tints, and reveals OK. OK saves a "rate" flag, gives a diamond reward, closes
 * the popup and returns focus to gameplay.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateManager : MonoBehaviour {

	public static RateManager instance;
	private Transform panelBlack, panelAnimationTop;
	private Transform panelRate, star, buttonOk;
	private Text textRate;
	/// <summary>
	/// The labels line up with star counts 1–5, read at index starNumber - 1.
	/// </summary>
	private string[] rateString = new string[5] {"BAD!", "NOT BAD!", "GOOD!", "VERY GOOD!", "EXCELENT!"};
	private int starNumber;

	public void Awake() {
		instance = this;
	}

	public void Start() {
		Transform canvas = transform.parent.FindChild("Canvas");
		panelBlack = canvas.FindChild("PanelBlack");
		panelAnimationTop = canvas.FindChild("PanelAnimationTop");
		panelRate = canvas.FindChild("PanelRate");
		star = panelRate.FindChild("Star");
		buttonOk = panelRate.FindChild("ButtonOk");
		textRate = panelRate.FindChild("TextRate").GetComponent<Text>();
		textRate.text = string.Empty;
		Button bOk = buttonOk.GetComponent<Button>();
		bOk.onClick.AddListener(delegate() {ButtonOkListener();});
		// Star buttons are children named "1" to "5". Each starts grey.
		for (int i = 0; i < 5; i++) {
			star.FindChild(string.Empty + (i + 1)).FindChild("Star").GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1);
			Button bStar = star.FindChild(string.Empty + (i + 1)).GetComponent<Button>();
			// bStar is declared inside the loop, so each delegate captures its own button and not
			// the last one.
			bStar.onClick.AddListener(delegate() {ButtonStarListener(bStar.transform);});
		}
	}

	public void Init() {
		GameplayManager.instance.Focus(GameplayManager.FOCUS.ALERT);
		panelBlack.gameObject.SetActive(true);
		panelRate.GetComponent<AnimationController>().SetActive(true);
		buttonOk.gameObject.SetActive(false);
	}

	public void ButtonStarListener(Transform t) {
		AudioManager.instance.AudioButton();
		// The star number comes from the tapped child's name. For example, "3" gives label index 2
		// ("GOOD!"), stars 1–3 turn white, and stars 4–5 turn grey.
		starNumber = int.Parse(t.gameObject.name);
		textRate.text = rateString[starNumber - 1];
		for (int i = 0; i < 5; i++) {
			if (i + 1 <= starNumber) {
				star.FindChild(string.Empty + (i + 1)).FindChild("Star").GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
			} else {
				star.FindChild(string.Empty + (i + 1)).FindChild("Star").GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1);
			}
		}
		// Only the first star tap plays the OK button's show animation. Later taps find it already
		// active.
		if (!buttonOk.gameObject.activeInHierarchy) {
			buttonOk.GetComponent<AnimationController>().SetActive(true);
		}
	}

	public void ButtonOkListener() {
		// Ratings of 3 or more open a store page built from the bundle identifier. Every rating,
		// high or low, still gets the flag and reward below.
		if (starNumber >= 3) {
			Application.OpenURL("market://details?id=" + Application.bundleIdentifier);
		}
		PlayerPrefsX.SetBool("rate", true);
		// Reads the flag back from PlayerPrefsX, so the global copy matches what was stored.
		GlobalVariable.instance.isRate = PlayerPrefsX.GetBool("rate");
		GlobalVariable.instance.SaveDiamond(3f);
		GameplayManager.instance.RefreshOnlyMoney();
		panelAnimationTop.FindChild("Diamond").GetComponent<Animator>().Play("Payday");
		AudioManager.instance.AudioBuy();
		panelBlack.gameObject.SetActive(false);
		panelRate.GetComponent<AnimationController>().SetActive(false);
		GameplayManager.instance.Focus(GameplayManager.FOCUS.GAMEPLAY);
	}
}
