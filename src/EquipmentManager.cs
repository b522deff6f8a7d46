/*
 * Drives the equipment shop list, and the matching property sprites in the scene, from the
 * equipment array in GlobalVariable. Init wires each row's buy button and then draws every row and
 * property sprite. A purchase goes through EquipmentBuyButtonListener, which checks tutorial
 * gating and money, records the purchase, and redraws only the rows and sprites the new level
 * affects. Rows are named by their 1-based position, and that name is parsed back on click to find
 * the equipment. Levels fall into three tiers split at 25 and 50, and each tier selects one of
 * three sprites per item.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipmentManager : MonoBehaviour {
	
	public Sprite[] spriteIcon;
	public Sprite[] spriteProperty;

	private GlobalVariable globalVariable;
	private Transform content;
	private Transform firework;
	private Transform property;

	// Use this for initialization.
	void Start () {
		Init ();
	}

	void Init(){
		globalVariable = GetComponent<GlobalVariable>();

		Transform canvas = transform.parent.FindChild("Canvas");
		Transform gameplay = transform.parent.FindChild("Gameplay");
		Transform panelMenuDetail2 = canvas.FindChild("PanelMenuDetail").FindChild("2");
		content = panelMenuDetail2.FindChild("Scroll View").FindChild ("Viewport").FindChild ("Content");
		firework = canvas.FindChild("PanelAnimationTop").FindChild("Firework");
		property = gameplay.FindChild("Property");

		for(int i=0; i<content.childCount; i++){
			// Rows are named 1, 2, 3 and so on. The listener receives the button so it can recover
			// its row from the parent's name.
			Button bEquipmentBuy = content.FindChild(i+1+"").FindChild("ButtonBuy").GetComponent<Button>();
			bEquipmentBuy.onClick.AddListener(() => EquipmentBuyButtonListener(bEquipmentBuy));

			RefreshContent(i+1);			
		}

		for(int i=0; i<globalVariable.equipment.Length; i++){
			RefreshVisual(i+1);
		}
	}

	void RefreshContent(int number){
		Transform row = content.FindChild(number+"");

		Equipment equipment = globalVariable.equipment[number-1];

		// Each equipment has three sprites, one per tier. For example, id 2 gives base 3, so its
		// sprites are 3, 4 and 5.
		int idAdjust = (equipment.id - 1) * 3;
		// Tiers: below 25, progress is level out of 25. From 25 to 49 it is level - 25 out of 25.
		// At 50 and above the bar is full with no maximum shown. For example, level 30 gives tier
		// 1, idLevel 5 and the label "LV: 30/50".
		int idLevelAdjust = 0;
		int idLevel = equipment.level;
		int idLevelMax = 25;
		string idLevelMaxText = "/25";
		
		if(equipment.level >= 50){
			idLevelAdjust = 2;
			idLevel = 50;
			idLevelMax = 50;
			idLevelMaxText = "";
		}else if(equipment.level >= 25){
			idLevelAdjust = 1;
			idLevel = equipment.level - 25;
			idLevelMax = 25;
			idLevelMaxText = "/50";
		}

		// The first row is never locked. Any other row shows locked only while both it and the row
		// before it are still at level 0.
		if(number == 1){
			row.FindChild("TextLocked").gameObject.SetActive(false);
		}else{
			if(equipment.level == 0 && globalVariable.equipment[number - 2].level == 0){
				row.FindChild("TextLocked").gameObject.SetActive(true);
			}else{
				row.FindChild("TextLocked").gameObject.SetActive(false);
			}
		}

		row.FindChild("Image").GetComponent<Image>().sprite = spriteIcon[idAdjust + idLevelAdjust];
		row.FindChild("TextLevel").GetComponent<Text>().text = "LV: " + equipment.level + idLevelMaxText;
		row.FindChild("TextTitle").GetComponent<Text>().text = equipment.name;
		row.FindChild("TextPrice").GetComponent<Text>().text = globalVariable.MoneyToString(equipment.GetCost()) + " $";
		row.FindChild("TextValue").GetComponent<Text>().text = "Value: +" + globalVariable.MoneyToString(equipment.GetValue());

		RectTransform pr = row.FindChild ("PanelProgress").FindChild("ProgressReal").GetComponent<RectTransform>();
		float widthFull = 90;
		float progress = (100f * idLevel / idLevelMax);
		// posX - width/2 always equals -45, so the bar grows from the left. With idLevel 5,
		// progress is 20, posX is 0.8 * -45 = -36 and width is 18.
		float posX = ((100 - progress) / 100) * (- widthFull / 2);
		float width = (progress / 100) * widthFull;
		pr.localPosition = new Vector3(posX, pr.localPosition.y, pr.localPosition.z);
		pr.sizeDelta = new Vector2(width, pr.sizeDelta.y);
	}

	void RefreshVisual(int number){
		Equipment equipment = globalVariable.equipment[number - 1];

		Transform image = property.FindChild("" + equipment.id);

		int idAdjust = (equipment.id - 1) * 3;
		int idLevelAdjust = 0;
		
		if(equipment.level >= 50){
			idLevelAdjust = 2;
		}else if(equipment.level >= 25){
			idLevelAdjust = 1;
		}

		// Property sprites stay hidden until the item has been bought at least once.
		if(equipment.level == 0){
			image.gameObject.SetActive(false);
		}else{
			image.gameObject.SetActive(true);
		}

		image.GetComponent<SpriteRenderer>().sprite = spriteProperty[idAdjust + idLevelAdjust];
	}

	void EquipmentBuyButtonListener(Button b){
		GameObject obj = b.transform.parent.gameObject;
		
		int number = int.Parse(obj.name);

		Equipment equipment = globalVariable.equipment[number - 1];
		
		print("Buy equipment: " + number);

		GameplayManager.FOCUS focus = GameplayManager.instance.GetFocus();
		int pointer = TutorialManager.instance.GetPointerNow();
		// During the tutorial, only equipment 1 can be bought, and only at tutorial step 1. Every
		// other tutorial case returns before any money is spent.
		if((focus == GameplayManager.FOCUS.TUTORIAL && pointer == 1 && number != 1) ||
		   (focus == GameplayManager.FOCUS.TUTORIAL && pointer != 1))
		{
			return;
		}

		if(globalVariable.moneyTotal >= equipment.GetCost()){
			print("Buy equipment success..");
			if(number == 4 && !globalVariable.isRate){
				MenuManager.instance.IsRate(true);
			}
			globalVariable.SpendMoney(equipment.GetCost());

			globalVariable.BuyEquipment(number);
			
			GameplayManager.instance.RefreshValue();
			GameplayManager.instance.RefreshOnlyMoney();

			RefreshContent(number);

			// Reads the entry again so the checks below use the level after BuyEquipment. Reaching
			// level 1 redraws the next row so its locked label clears.
			equipment = globalVariable.equipment[number - 1];
			if(equipment.level == 1 && number != globalVariable.equipment.Length){
				RefreshContent(number + 1);
			}
			
			// Property sprites change only when the item first appears (level 1) or enters a new
			// tier (25 or 50).
			if(equipment.level == 1 || equipment.level == 25 || equipment.level == 50){
				RefreshVisual(equipment.id);
			}

			// Fireworks are placed over this row's icon.
			firework.position = content.FindChild(number+"").FindChild("Image").position;
			firework.FindChild("Text").GetComponent<Text>().text = "Level Up!";
			firework.GetComponent<Animator>().Play("FireworkText");
			AudioManager.instance.AudioBuy();

			// A successful tutorial purchase advances to and shows the next tutorial step.
			if(focus == GameplayManager.FOCUS.TUTORIAL && pointer == 1){
				TutorialManager.instance.NextPointer();
				TutorialManager.instance.Next();
				TutorialManager.instance.Show();
			}
		}else{
			print("Not enought money..");
			AudioManager.instance.AudioNo();
		}
	}
}
