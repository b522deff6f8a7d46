/*
 * Runs a fan mail minigame. The inbox gains one mail every ten seconds up to 20, and each mail is
 * a random positive or negative message that the player answers with Yes or No. Answering Yes to
 * positive mail or No to negative mail earns a point; ten points pay out money and reset the bar,
 * while a wrong answer costs five points. Update refills the inbox, the button listener spends
 * mail and scores it, and the three Refresh methods redraw the panel after each change. The inbox
 * starts full.
 */
using UnityEngine;
using UnityEngine.UI;

public class FansMailManager : MonoBehaviour {

	GlobalVariable globalVariable;
	RectTransform progressRealFansMail;
	Transform panelFansMail;
	Transform panelAnimationTop;
	GameObject alert;

	/// <summary>
	/// Seconds accumulated toward the next mail. It only advances while the inbox holds fewer than
	/// 20.
	/// </summary>
	float timeFansMail;
	int fansMail;
	/// <summary>
	/// Correct answers toward the next payout, kept between 0 and 9 after each answer.
	/// </summary>
	int fansMailPoint;
	int fansMailContent;
	/// <summary>
	/// 1 selects fansMailText1 and 2 selects fansMailText2. fansMailContent indexes the chosen
	/// array.
	/// </summary>
	int fansMailContentType;
	string[] fansMailText;
	string[] fansMailText1 = {
		"Hi! Can I collaborate with you? You are so good!",
		"Do your best! I will support you from shadow :D",
		"Best modern singer right now!",
		"You make me feel... like I'm alive again.",
		"I feel like you would be the best boyfriend ever?",
		"YOU ARE SO FREAKING GORGEOUS!",
		"The song is beautiful, you are fantastic!",
		"I love the song.",
		"I came here for youuuu YEAYY!!",
		"?La-la-la-la-la-laaaa-la-la-la-la ;)?",
		"THIS is talent!?",
		"Some of my favorite singer!",
		"Your music is getting better and better every single day.",
		"But this song is so good. I actually love it.",
		"I don't get tired listening to it all day long!?",
		"When i heard your song i think of my crush?",
		"Cant say anything just Wow..?",
		"Your voice is so addicting , what a lovely voice you have :)",
		"I dont know who u are .. but i fall in love with your voice.",
		"Your voice is so calm and soothing! Loved the cover~ ?????"
	};
	string[] fansMailText2 = {
		"Meh.. I can do better than you.",
		"Can you stop doing this? Please.. You are so bad!",
		"I dont really know why you do this? Please don't!",
		"When even monkeys have better moves than you?",
		"I'm kinda disappointed you",
		"This video is creepy!",
		"Go and f**k yourself!.",
		"When you used to look like this, you were my biggest crush omg?!",
		"The video is f**ing gross...",
		"If I had your talent I would use it for creating something new.?",
		"The accent kills me :/?",
		"Sometimes I don't know whether to laugh at you or pity you.",
		"You're so dumb your IQ and shoe size are the same.",
		"Hey, what a coincidence! You've the same name as my dog!",
		"You look like my grandma's grandmother!"
	};

	void Start () {
		Init ();
	}
	
	void Update () {
		if(GameplayManager.isInit){
			if(fansMail < 20){
				if(timeFansMail >= 10f){
					// Subtracting ten instead of resetting keeps the leftover time. At most one
					// mail is added per frame.
					timeFansMail -= 10f;
					fansMail++;
					RefreshFansMail();
				}else{
					timeFansMail += Time.deltaTime;
				}
			}else{
				// A full inbox keeps the alert lit. Answering hides it, and it reappears once the
				// count reaches 20 again.
				alert.SetActive(true);
			}
		}
	}

	void Init(){
		globalVariable = GetComponent<GlobalVariable>();

		Transform canvas = transform.parent.FindChild("Canvas");
		Transform panelMenuDetail = canvas.FindChild("PanelMenuDetail");
		alert = canvas.FindChild("PanelMenu").FindChild("ButtonFansMail").FindChild("Alert").gameObject;
		panelAnimationTop = canvas.FindChild("PanelAnimationTop");
		panelFansMail = panelMenuDetail.FindChild("1");
		progressRealFansMail = panelFansMail.FindChild("PanelProgress").FindChild("ProgressReal").GetComponent<RectTransform>();
		Button bYes = panelFansMail.FindChild("ButtonYes").GetComponent<Button>();
		bYes.onClick.AddListener(() => FansMailYesNoButtonListener(true));
		Button bNo = panelFansMail.FindChild("ButtonNo").GetComponent<Button>();
		bNo.onClick.AddListener(() => FansMailYesNoButtonListener(false));

		alert.SetActive(true);
		
		fansMail = 20;
		fansMailPoint = 0;

		RefreshFansMailContent();
	}

	void RefreshFansMailContent(){
//		1 = Positive
//		2 = Negative
		fansMailContentType = Random.Range(1, 3);
		fansMailText = fansMailText1;
		if(fansMailContentType == 2){
			fansMailText = fansMailText2;
		}
		fansMailContent = Random.Range(0, fansMailText.Length);
		RefreshFansMail();
	}

	void RefreshFansMail(){
		panelFansMail.FindChild("TextTitle").GetComponent<Text>().text = "INBOX: " + fansMail + "/20";
		bool isTextContentActive = true;
		Text textContent = panelFansMail.FindChild("TextContent").GetComponent<Text>();

		Color color = new Color(1f, 1f, 1f, 1f);
		// An empty inbox shows a white placeholder and hides both answer buttons, so no mail can
		// be spent.
		if(fansMail > 0){
			textContent.text = fansMailText[fansMailContent];
			if(fansMailContentType == 1){
				// Green for positive mail, red for negative mail. The same colour is applied to
				// the outline.
				color = new Color( 158f/255f,255/255f,0f/255f,255/255f);
			}else{
				color = new Color( 255/255f,0/255f,0f/255f,255/255f);
			}
		}else{
			isTextContentActive = false;
			textContent.text = "There's no mail for you..";
		}
		
		textContent.color = color;
		textContent.GetComponent<Outline>().effectColor = color;
		
		panelFansMail.FindChild("ButtonYes").gameObject.SetActive(isTextContentActive);
		panelFansMail.FindChild("ButtonNo").gameObject.SetActive(isTextContentActive);
		
		RefreshProgressFansMail();
	}
	
	void RefreshProgressFansMail(){
		float widthFull = 490;
		// The 490-wide bar shows points out of ten. With 4 points, progress is 40, posX is 0.6 *
		// -245 = -147 and width is 196, so posX - width/2 stays at -245.
		float progress = 100f * fansMailPoint / 10f;
		float posX = ((100 - progress) / 100) * (- widthFull / 2);
		float width = (progress / 100) * widthFull;
		progressRealFansMail.localPosition = new Vector3(posX, progressRealFansMail.localPosition.y, progressRealFansMail.localPosition.z);
		progressRealFansMail.sizeDelta = new Vector2(width, progressRealFansMail.sizeDelta.y);
	}

	void FansMailYesNoButtonListener(bool isYes){
		if(fansMail > 0){
			fansMail--;
			// An answer is correct when it accepts positive mail or rejects negative mail.
			if((fansMailContentType == 1 && isYes) || (fansMailContentType == 2 && !isYes)){
				fansMailPoint += 1;
				if(fansMailPoint >= 10){
					fansMailPoint = 0;
					// The tenth point pays 120 times moneyIncrement and restarts the count at
					// zero.
					globalVariable.SaveMoney(120f * globalVariable.moneyIncrement);
					GetComponent<GameplayManager>().RefreshOnlyMoney();
					panelAnimationTop.FindChild("Coin").GetComponent<Animator>().Play("Payday");
					AudioManager.instance.AudioMoney();
				}else{
					AudioManager.instance.AudioOkay();
				}
			}else{
				// A wrong answer drops five points but never below zero, so from 3 points the
				// count falls to 0.
				fansMailPoint -= 5;
				if(fansMailPoint < 0){
					fansMailPoint = 0;
				}
				AudioManager.instance.AudioNo();
			}
			AudioManager.instance.AudioTap();
				
			// Draws a new message for the next mail, which also redraws the title, the buttons and
			// the bar.
			RefreshFansMailContent();
			alert.SetActive(false);
		}
	}
}
