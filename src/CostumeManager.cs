/*
 * Runs the costume shop list and dresses the character's sprite rig in the equipped costume. Init
 * wires one buy button per list row and caches the character's nine costume renderers. Clicks go
 * to CostumeBuyButtonListener, which either equips an owned costume or charges the row's price in
 * its currency through GlobalVariable. Ownership flags and the equipped number live in
 * GlobalVariable, and RefreshContent and RefreshContentCharacter redraw the rows and the rig from
 * them after every change.
 */
using UnityEngine;
using UnityEngine.UI;

public class CostumeManager : MonoBehaviour {

	public static CostumeManager instance;

	public Sprite[] head;
	public Sprite[] body;
	public Sprite[] upperHandLeft;
	public Sprite[] lowerHandLeft;
	public Sprite[] upperHandRight;
	public Sprite[] lowerhandRight;
	public Sprite[] upperLegleft;
	public Sprite[] lowerLegLeft;
	public Sprite[] upperLegRight;
	public Sprite[] lowerLegRight;

	/// <summary>
	/// Holds the owned flags, where 1 means bought, and the 1-based equipped costume number that
	/// every refresh reads.
	/// </summary>
	private GlobalVariable globalVariable;

	private Transform content;
	private Transform firework;

	private SpriteRenderer costumeBody;
	private SpriteRenderer costumeUpperHandLeft;
	private SpriteRenderer costumeLowerHandLeft;
	private SpriteRenderer costumeUpperHandRight;
	private SpriteRenderer costumeLowerhandRight;
	private SpriteRenderer costumeUpperLegleft;
	private SpriteRenderer costumeLowerLegLeft;
	private SpriteRenderer costumeUpperLegRight;
	private SpriteRenderer costumeLowerLegRight;

	private enum METHOD{
		GOLD = 1,
		GEM,
		FBSHARE
	}

	/// <summary>
	/// Both tables are indexed by costume number minus one, so they describe costumes 1 to 5.
	/// </summary>
	private int[] price = new int[5] { 5, 5, 5, 5, 5 };
	private METHOD[] buyMethod = new METHOD[5] {METHOD.GEM, METHOD.GEM, METHOD.GEM, METHOD.GEM, METHOD.GEM };

	void Awake(){
		instance = this;
	}

	void Start () {
		Init ();
	}

	void Init () {

		globalVariable = GetComponent<GlobalVariable> ();

		Transform canvas = transform.parent.FindChild ("Canvas");
		Transform panel = canvas.FindChild ("PanelMenuDetail");
		Transform character = transform.parent.FindChild ("Gameplay").FindChild ("Character").FindChild ("Sprite");

		content = panel.FindChild ("5").FindChild ("Scroll View").FindChild ("Viewport").FindChild ("Content");
		firework = canvas.FindChild ("PanelAnimationTop").FindChild ("Firework");

		int max = content.childCount;
		// Rows are looked up by name as "1" up to childCount, so row names must run without gaps
		// from 1.
		for (int x = 0; x < max; x++) {
			Button bCostumeBuy = content.FindChild ("" + (x + 1)).FindChild ("ButtonBuy").GetComponent<Button> ();
			// bCostumeBuy is declared inside the loop, so each listener captures its own button
			// rather than the last one.
			bCostumeBuy.onClick.AddListener (() => CostumeBuyButtonListener (bCostumeBuy));
			RefreshContent (x + 1);
		}
		costumeBody = character.FindChild ("Body").FindChild ("Costume").GetComponent<SpriteRenderer> ();
		costumeUpperHandLeft = character.FindChild ("LeftHand").FindChild ("Costume").GetComponent<SpriteRenderer> ();
		costumeLowerHandLeft = character.FindChild ("LeftHand").FindChild ("Lower").FindChild ("Costume").GetComponent<SpriteRenderer> ();
		costumeUpperHandRight = character.FindChild ("RightHand").FindChild ("Costume").GetComponent<SpriteRenderer> ();
		costumeLowerhandRight = character.FindChild ("RightHand").FindChild ("Lower").FindChild ("Costume").GetComponent<SpriteRenderer> ();
		costumeUpperLegleft = character.FindChild ("LeftLeg").FindChild ("Costume").GetComponent<SpriteRenderer> ();
		costumeLowerLegLeft = character.FindChild ("LeftLeg").FindChild ("Lower").FindChild ("Costume").GetComponent<SpriteRenderer> ();
		costumeUpperLegRight = character.FindChild ("RightLeg").FindChild ("Costume").GetComponent<SpriteRenderer> ();
		costumeLowerLegRight = character.FindChild ("RightLeg").FindChild ("Lower").FindChild ("Costume").GetComponent<SpriteRenderer> ();

		RefreshContentCharacter ();
	}

	/// <summary>
	/// number is 1-based; an owned row shows Equip with no price, an unowned row shows its price
	/// and Buy.
	/// </summary>
	void RefreshContent(int number){
		Transform c = content.FindChild ("" + number);
		bool isBought = false;
		if (globalVariable.costume [number - 1] == 1) {
			isBought = true;
		}
		if (isBought) {
			c.FindChild ("TextPrice").GetComponent<Text> ().text = "";
			c.FindChild ("ButtonBuy").FindChild ("Text").GetComponent<Text> ().text = "Equip";
		} else {
			c.FindChild ("TextPrice").GetComponent<Text> ().text = "Price: " + price[number - 1];
			c.FindChild ("ButtonBuy").FindChild ("Text").GetComponent<Text> ().text = "Buy";
		}
		c.FindChild ("ImageUnused").gameObject.SetActive (!isBought);
		// The equipped row hides its button, so it can't be equipped again.
		c.FindChild("ButtonBuy").gameObject.SetActive(!(number==globalVariable.equippedCostume));
	}

	void RefreshContentCharacter(){
		int number = globalVariable.equippedCostume;
		// equippedCostume is 1-based, so costume 1 uses element 0 of each sprite array.
		costumeBody.sprite = body [number - 1];
		costumeUpperHandLeft.sprite = upperHandLeft [number - 1];
		costumeLowerHandLeft.sprite = lowerHandLeft [number - 1];
		costumeUpperHandRight.sprite = upperHandRight [number - 1];
		costumeLowerhandRight.sprite = lowerhandRight [number - 1];
		costumeUpperLegleft.sprite = upperLegleft [number - 1];
		costumeLowerLegLeft.sprite = lowerLegLeft [number - 1];
		costumeUpperLegRight.sprite = upperLegRight [number - 1];
		costumeLowerLegRight.sprite = lowerLegRight [number - 1];
	}

	void CostumeBuyButtonListener(Button b){
		GameObject parent = b.transform.parent.gameObject;
		// The costume number comes from the row's object name, so row names must parse as
		// integers.
		int number = int.Parse(parent.name);
		print("Buy costume: "+number);
		if (globalVariable.costume[number-1] == 1) {
			globalVariable.EquipCostume (number);
			int count = content.childCount;
			// Every row is redrawn, not just this one, because the previously equipped row must
			// show its button again.
			for (int x = 0; x < count; x++) {
				RefreshContent (x + 1);
			}
			RefreshContentCharacter ();
		} else {
			bool bought = false;
			// For a 5-gem costume with 7 diamonds, the GEM branch matches and 5 are spent; with 4
			// diamonds no branch matches and AudioNo plays.
			if (buyMethod [number - 1] == METHOD.GOLD && globalVariable.moneyTotal >= price[number-1]) {
				bought = true;
				globalVariable.SpendMoney (price[number-1]);
			} else if (buyMethod [number - 1] == METHOD.GEM && globalVariable.diamondTotal >= price[number-1]) {
				bought = true;
				globalVariable.SpendDiamond (price[number-1]);
			} else if (buyMethod [number - 1] == METHOD.FBSHARE && globalVariable.shareTotal >= price[number-1]) {
				bought = true;
			}
			if (bought) {
				globalVariable.BuyCostume (number);
				GameplayManager.instance.RefreshValue ();
				GameplayManager.instance.RefreshOnlyMoney ();
				RefreshContent (number);
				// The firework is moved onto the bought row's image before its animation plays.
				firework.position = content.FindChild ("" + number).FindChild ("Image").position;
				firework.FindChild ("Text").GetComponent<Text> ().text = "Level Up!";
				firework.GetComponent<Animator> ().Play ("FireworkText");
				AudioManager.instance.AudioBuy ();
			} else {
				print ("Not enought money..");
				AudioManager.instance.AudioNo ();
			}
		}
	}

}
