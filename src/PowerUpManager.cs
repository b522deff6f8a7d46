/*
 * Lets the player buy timed buffs with diamonds from the power-up list, which is the detail panel
 * named "4". Init attaches a listener to the buy button of each numbered list item. A purchase
 * takes the price from GlobalVariable, adds a 300 second buff whose type is the item number,
 * refreshes the money display through the GameplayManager on the same object, and plays a firework
 * over the item. During the tutorial, only item 3 at step 14 can be bought.
 */
using UnityEngine;
using UnityEngine.UI;


public class PowerUpManager : MonoBehaviour {
    private GlobalVariable globalVariable;
    private Transform content;
    private Transform firework;

    void Start()
    {
        Init();
    }

    private void Init()
    {
        this.globalVariable = this.GetComponent<GlobalVariable>();
        Transform canvas = this.transform.parent.FindChild("Canvas");
        Transform panelMenuDetail = canvas.FindChild("PanelMenuDetail");
        content = panelMenuDetail.FindChild("4").FindChild("Scroll View").FindChild("Viewport").FindChild("Content");
        firework = canvas.FindChild("PanelAnimationTop").FindChild("Firework");

        // List items are looked up by the names "1" to childCount, so they must be named in that
        // order.
        int count = content.childCount;
        for (int i = 0; i < count; i++)
        {
            Button bPowerUpBuy = content.FindChild("" + (i + 1)).FindChild("ButtonBuy").GetComponent<Button>();
            bPowerUpBuy.onClick.AddListener(() => {
                PowerUpBuyButtonListener(bPowerUpBuy);
            });
        }
    }

    private void PowerUpBuyButtonListener(Button b)
    {
        GameObject gObject = b.transform.parent.gameObject;
        // The item number is the last character of the item's name.
        int itemNumber = int.Parse("" + gObject.name[gObject.name.Length - 1]);
        // Every item costs 3 diamonds except item 3, which costs 2.
        int price = 3;
        if (itemNumber == 3)
        {
            price = 2;
        }

        print("Buy power up: " + itemNumber);

        //tutorial
        GameplayManager.FOCUS focus = GameplayManager.instance.GetFocus();
        int pointerNow = TutorialManager.instance.GetPointerNow();
        // In TUTORIAL focus every purchase is refused except item 3 at step 14.
        if ((focus == GameplayManager.FOCUS.TUTORIAL && pointerNow == 14 && itemNumber != 3) || (focus == GameplayManager.FOCUS.TUTORIAL && pointerNow != 14))
        {
            return;
        }

        if (globalVariable.diamondTotal >= price)
        {
            print("Buy power up success..");
            globalVariable.SpendDiamond(price);
            // The item number is cast directly to a buff type, so item 3 gives BuffManager.TYPE 3.
            BuffManager.instance.AddBuff((BuffManager.TYPE)itemNumber, 300);
            this.GetComponent<GameplayManager>().RefreshOnlyMoney();
            // The firework is placed over the bought item's image.
            firework.position = content.FindChild("" + itemNumber).FindChild("Image").position;
            firework.FindChild("Text").GetComponent<Text>().text = "Buff On!";
            firework.GetComponent<Animator>().Play("FireworkText");
            AudioManager.instance.AudioBuy();

            //tutorial
            if (focus == GameplayManager.FOCUS.TUTORIAL && pointerNow == 14)
            {
                TutorialManager.instance.NextPointer();
                TutorialManager.instance.Next();
                TutorialManager.instance.Show();
            }
        }
        else
        {
            print("Not enought money..");
            AudioManager.instance.AudioNo();
        }

    }
}
