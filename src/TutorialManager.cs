/*
 * Steps the player through a scripted tutorial, one entry of tutorialText at a time. Start runs
 * Init only while the "tutorial" preference is false. Init finds the panel parts and makes a
 * background tap advance and redraw. A non-empty entry shows the text with its tap-to-continue
 * background. An empty entry hides both and places the pointer on the next pointerPosition target
 * instead. In that case progress depends on the public Next, NextPointer and Show methods, since
 * the background button is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour {

	public static TutorialManager instance;
	/// <summary>
	/// Pointer targets in the order the empty entries use them. pointerNow moves only through
	/// NextPointer, not through Next.
	/// </summary>
	public Transform[] pointerPosition;
	private GameplayManager gameplayManager;
	private Transform panelTutorial, bg, pointer, image, panelText;
	private Text textContent;
	/// <summary>
	/// Each empty string marks a pointer step, not a line of dialogue. There are 63 entries,
	/// indexed from 0.
	/// </summary>
	private string[] tutorialText = new string[] {
		"Hello!!\nAre you my new manager?",
		"Nice to meet you, i'm.....\nNVM, you can call me Maiara.",
		"What's your name again?",
		"Hmm..... I know!\nI'll just call you mrs. manager, okay?",
		"First of all,\nLet me tell you about your job..",
		"You are the manager, and i'm your idol's agency..",
		"Together we will become into #1 yout*be idol in the world!",
		"Just kidding..\nLet's just hope we can survive this month lol",
		"Let's see what we have here..\nYup we have nothing..",
		"Can you buy me a camera mrs. manager?",
		"To buy an equipment, you can just tap equipment icon.",
		string.Empty,
		string.Empty,
		string.Empty,
		"Thanks mrs.manager!\nNow we can make a video.",
		"Can you schedule me for mini concert?",
		"It's easy, tap concert button.",
		string.Empty,
		"Now you can support me mrs. manager",
		"We can make the video faster when you keep tapping when i concert.",
		string.Empty,
		"Wuhuuu~ Our videos get more viewer!",
		"By the way, this is one of many way for us to get living.",
		"How much money do we earn? everytime we finish concert, we get money",
		"That money is depend on 'Concert value'",
		"How to increase concert value?",
		"Buy more equipment to increase our concert quality ^^,",
		"Anyway....",
		"Can you do marketing for us mrs. marketing?",
		"Doing marketing will give us a passive income for living",
		"Means more money even when we're not doing anything lol",
		"To do marketing just tap marketing button",
		string.Empty,
		string.Empty,
		string.Empty,
		"Nice! as you can see, now we have 1 coin per seconds as passive income",
		"Let's do a concert again!",
		string.Empty,
		string.Empty,
		"Wow!!!\nWe have a lot of money.",
		"Sometimes..\nthere's a call from our sponsor",
		"Your job is to make sure that we sign a contract with them.",
		"Woaaah!\nthere's a phone call mrs. manager!",
		string.Empty,
		string.Empty,
		string.Empty,
		"Wuhuu!\nWe got a nice power-up!",
		"Power-up will help you to earn money easier.",
		"By the way you can also buy this power-up.",
		"It will cost you a diamond, but dont worry we have 2 diamond here.",
		"let's buy god thumb and try it",
		string.Empty,
		string.Empty,
		string.Empty,
		"Now we have god thumb power-up, let's try !",
		string.Empty,
		string.Empty,
		"Before you do your real job, i will give you last information",
		"You can also get money from fans mail, you can try it later..",
		"Also you can get gem, in shop. I will tell you after this",
		"Okay mrs. manager!\nDo your best!",
		"I know i can depend you ^^,",
		string.Empty
	};
	/// <summary>
	/// tutorialNow indexes tutorialText and pointerNow indexes pointerPosition. Both start at 0.
	/// </summary>
	private int tutorialNow, pointerNow;

	private void Awake() {
		instance = this;
	}

	private void Start () {
		if (!PlayerPrefsX.GetBool("tutorial")) {
			Init();
		}
	}

	private void Init() {
		gameplayManager = GetComponent<GameplayManager>();
		// The panel references are only resolved here, when the tutorial has not been marked done.
		panelTutorial = transform.parent.FindChild("Canvas").FindChild("PanelTutorial");
		bg = panelTutorial.FindChild("Bg");
		pointer = panelTutorial.FindChild("Pointer");
		image = panelTutorial.FindChild("Image");
		panelText = panelTutorial.FindChild("PanelText");
		textContent = panelText.FindChild("TextContent").GetComponent<Text>();
		Button bBg = bg.GetComponent<Button>();
		bBg.onClick.AddListener(delegate(){BgButtonListener();});
		Show();
	}

	private void BgButtonListener() {
		Next();
		Show();
		// Index 42 is the line announcing a phone call, so the ring starts right as that line
		// appears.
		if (tutorialNow == 42) {
			PhoneCallManager.instance.Ring();
		}
	}

	public void Next() {
		tutorialNow++;
	}

	public void NextPointer() {
		pointerNow++;
	}

	public void Close() {
		panelTutorial.gameObject.SetActive(false);
		pointer.gameObject.SetActive(false);
	}

	public void Show() {
		// Every step moves focus to the tutorial, including pointer steps.
		gameplayManager.Focus(GameplayManager.FOCUS.TUTORIAL);
		bool isText = true;
		if (tutorialText[tutorialNow] == string.Empty) {
			isText = false;
			// A null target leaves the pointer wherever and however it was last set.
			if (pointerPosition[pointerNow] != null) {
				pointer.SetParent(pointerPosition[pointerNow]);
				// After reparenting, a zero local position puts the pointer exactly on the
				// target's origin.
				pointer.localPosition = new Vector3(0f, 0f, 0f);
				pointer.gameObject.SetActive(true);
			}
		} else {
			textContent.text = tutorialText[tutorialNow];
			pointer.gameObject.SetActive(false);
		}
		panelTutorial.gameObject.SetActive(true);
		// Hiding the background on pointer steps stops a stray tap from skipping the action the
		// pointer asks for.
		bg.gameObject.SetActive(isText);
		image.gameObject.SetActive(isText);
		panelText.gameObject.SetActive(isText);
	}

	public int GetTutorialNow() {
		// Returns a 1-based step number. For example, tutorialNow 0 gives 1, and the phone-call
		// step (index 42) gives 43.
		return tutorialNow + 1;
	}

	public int GetPointerNow() {
		return pointerNow;
	}

	public Transform GetPointer() {
		return pointer;
	}
}
