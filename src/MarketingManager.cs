/*
 * Runs the marketing shop list. Start finds the Content container, wires each child's ButtonBuy
 * and fills its labels from globalVariable.marketing. Children must be named "1" to "n" in order,
 * and each child's number minus one is its index in the array. A buy passes a tutorial gate and a
 * money check. It then spends money, levels the entry through GlobalVariable and refreshes the
 * gameplay totals. It also refreshes this entry and possibly the next, plays a firework and a
 * sound, and may advance the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;

public class MarketingManager : MonoBehaviour
{
    private GlobalVariable globalVariable;
    private Transform content;
    private Transform firework;

    void Start()
    {
        Init();
    }

    private void Init()
    {
        globalVariable = GetComponent<GlobalVariable>();

        Transform canvas = transform.parent.FindChild("Canvas");
        Transform panelDetail = canvas.FindChild("PanelMenuDetail");
        content = panelDetail.FindChild("3").FindChild("Scroll View").FindChild("Viewport").FindChild("Content");
        firework = canvas.FindChild("PanelAnimationTop").FindChild("Firework");

        int count = content.childCount;
        for (int i = 0; i < count; i++)
        {
            Button bMarketingBuy = content.FindChild(string.Empty + (i + 1)).FindChild("ButtonBuy").GetComponent<Button>();
            // bMarketingBuy is declared inside the loop, so each listener gets its own button; the
            // handler works out the entry number from the parent object's name.
            bMarketingBuy.onClick.AddListener(() => MarketingBuyButtonListener(bMarketingBuy));

            RefreshContent(i + 1);
        }
    }

    private void RefreshContent(int number)
    {
        Transform mainTransform = content.FindChild(string.Empty + number);
        Marketing marketing = globalVariable.marketing[number - 1];

        // check locked..
        if (number == 1)
        {
            mainTransform.FindChild("TextLocked").gameObject.SetActive(false);
        }
        else if (marketing.level == 0 && globalVariable.marketing[number - 2].level == 0)
        {
            mainTransform.FindChild("TextLocked").gameObject.SetActive(true);
        }
        else
        {
            mainTransform.FindChild("TextLocked").gameObject.SetActive(false);
        }
        mainTransform.FindChild("TextLevel").GetComponent<Text>().text = "LV: " + marketing.level;
        mainTransform.FindChild("TextTitle").GetComponent<Text>().text = marketing.name;
        mainTransform.FindChild("TextPrice").GetComponent<Text>().text = globalVariable.MoneyToString(marketing.GetCost()) + " $";
        mainTransform.FindChild("TextValue").GetComponent<Text>().text = "P.Income: +" + globalVariable.MoneyToString(marketing.GetValue()) + " /s";
    }

    private void MarketingBuyButtonListener(Button b)
    {
        GameObject main = b.transform.parent.gameObject;
        int number = int.Parse(main.name);
        Marketing marketing = globalVariable.marketing[number - 1];

        print("Buy marketing: " + number);

        GameplayManager.FOCUS focus = GameplayManager.instance.GetFocus();
        int pointer = TutorialManager.instance.GetPointerNow();
        // During the tutorial a buy only goes through at pointer 6 and only for entry 1; any other
        // click is ignored. Outside the tutorial there is no restriction.
        if (focus == GameplayManager.FOCUS.TUTORIAL && pointer == 6 && number != 1 || focus == GameplayManager.FOCUS.TUTORIAL && pointer != 6)
        {
            return;
        }

        if (globalVariable.moneyTotal >= marketing.GetCost())
        {
            print("Buy marketing success..");

            globalVariable.SpendMoney(marketing.GetCost());
            globalVariable.BuyMarketing(number);

            GameplayManager.instance.RefreshValue();
            GameplayManager.instance.RefreshOnlyMoney();
            RefreshContent(number);
            // Read the entry again so the level check below sees the state after BuyMarketing.
            marketing = globalVariable.marketing[number - 1];
            // Reaching level 1 can unlock the next entry, so it is refreshed too unless this is
            // the last one; buying entry 2 of 5 to level 1 refreshes entry 3.
            if (marketing.level == 1 && number != globalVariable.marketing.Length)
            {
                RefreshContent(number + 1);
            }

            // Places the firework over the bought entry's image before playing it.
            firework.position = content.FindChild(string.Empty + number).FindChild("Image").position;
            firework.FindChild("Text").GetComponent<Text>().text = "Level Up!";
            firework.GetComponent<Animator>().Play("FireworkText");

            AudioManager.instance.AudioBuy();

            // Uses the focus and pointer read before the buy, so the tutorial moves on only for
            // the allowed entry 1 purchase.
            if (focus == GameplayManager.FOCUS.TUTORIAL && pointer == 6)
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
