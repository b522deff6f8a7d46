/*
 * Tracks three timed buffs as on-flags with remaining-second counters. It counts them down once
 * per second and mirrors them in up to three buff buttons. AddBuff switches a buff on and adds
 * time, RefreshIcon rebuilds the visible buttons, and GetBuffValue turns remaining time into a
 * multiplier.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuffManager : MonoBehaviour {

	public static BuffManager instance;
	public Sprite[] buffSprite;

	private Transform panelBuff;
	/// <summary>
	/// Indexed by TYPE minus one, so slot 2 is GODHAND; buffTime holds remaining whole seconds for
	/// the same slot.
	/// </summary>
	private bool[] buff = new bool[3];
	private int[] buffTime = new int[3];

	private float time;

	public enum TYPE{
		INCOME = 1,
		CONCERT,
		GODHAND
	} public TYPE type;

	void Awake () {
		instance = this;
	}

	void Start() {
		Init ();
	}

	void Init(){
		Transform canvas = transform.parent.FindChild ("Canvas");
		panelBuff = canvas.FindChild ("PanelBuff");
		RefreshIcon ();
	}

	void Update () {
		time += Time.deltaTime;
		// Subtracting rather than zeroing keeps the leftover fraction, so ticks stay one per
		// second of play time.
		if (time >= 1f) {
			time -= 1f;
			for (int x = 0; x < 3; x++) {
				if (buff [x]) {
					buffTime [x]--;
					// A remainder of 299 means the count just crossed a multiple of 300, where the
					// multiplier steps down: 600 to 599 takes it from 6 to 4.
					if (buffTime [x] % 300 == 299) {
						RefreshIcon ();
					}
					if (buffTime [x] <= 0) {
						buff [x] = false;
						RefreshIcon ();
					}
				}
			}
			
			int number = 0;
			for (int x = 0; x < 3; x++) {
				if (buff [x]) {
					// Slots are filled in buff order, skipping inactive ones, the same packing
					// RefreshIcon uses, so each timer lands on its own icon.
					Transform bBuff = panelBuff.FindChild ("ButtonBuff" + (number + 1));
					Transform tTime = bBuff.FindChild ("TextTime");
					int minute = buffTime [x] / 60;
					int second = buffTime [x] % 60;
					if (second >= 10) {
						tTime.GetComponent<Text> ().text = "-" + minute + ":" + second;
					} else {
						tTime.GetComponent<Text> ().text = "-" + minute + ":0" + second;
					}
					number++;
				}
			}
		}
	}

	void RefreshIcon(){
		panelBuff.gameObject.SetActive (false);
		for (int x = 0; x < 3; x++) {
			panelBuff.FindChild ("ButtonBuff" + (x + 1)).gameObject.SetActive (false);
		}
		int number = 0;
		for (int x = 0; x < 3; x++) {
			if (buff [x]) {
				panelBuff.gameObject.SetActive (true);
				Transform bBuff = panelBuff.FindChild ("ButtonBuff" + (number + 1));
				// sprite
				bBuff.GetComponent<Image>().sprite = buffSprite[x];
				bBuff.gameObject.SetActive (true);
				if (x != 2) {
					Transform tValue = bBuff.FindChild ("Text");
					// Each started 300 seconds adds two: 299 seconds gives x2, 650 gives (2+1)*2 =
					// x6.
					int value = (buffTime [x] / 300 + 1) * 2;
					tValue.gameObject.SetActive (true);
					tValue.GetComponent<Text> ().text = "x" + value;
				} else {
					bBuff.FindChild ("Text").gameObject.SetActive (false);
				}
					
				number++;
			} else if (x==2){
				// godhand
				GameplayManager.instance.PointerUpListener ();
			}
		}
		GameplayManager.instance.RefreshValue ();
		GameplayManager.instance.RefreshOnlyMoney();
	}

	public void AddBuff(TYPE type, int value){
        GameplayManager.FOCUS focus = GameplayManager.instance.GetFocus();
        int x = (int)type - 1;
        // Only the first activation of GODHAND outside the tutorial turns on hold visualization; a
        // repeat just extends time.
        if(type == TYPE.GODHAND && !buff[x]&& focus != GameplayManager.FOCUS.TUTORIAL)
        {
            GameplayManager.instance.HoldVisualize(true);
        }
		buff [x] = true;
		buffTime [x] += value;
		RefreshIcon ();
		GameplayManager.instance.RefreshValue ();
		GameplayManager.instance.RefreshOnlyMoney();
	}

	public int GetBuffValue(TYPE type){
		int x = (int)type;
		// GODHAND reports 1 or 0 as a flag; the other buffs report a neutral 1 when off and the
		// time-based multiplier when on.
		if (type == TYPE.GODHAND) {
			if (buff [x - 1]) {
				return 1;
			} else {
				return 0;
			}
		} else {
			int value = (buffTime [x - 1] / 300 + 1) * 2;
			if (buff [x - 1]) {
				return value;
			} else {
				return 1;
			}
		}
	}
}
