/*
 * Opens one of five menu detail panels, or closes the open one, when the player clicks a menu
 * button or the detail panel's close button. Every click goes through MenuButtonListener, which
 * checks the current gameplay focus and tutorial step before it accepts a change of menu. When a
 * change is accepted, it stores the menu index, moves focus between GAMEPLAY and MENUDETAIL, and
 * shows the child panel whose name matches the index. Index 0 means no panel is open. Returning to
 * 0 also runs a rate prompt if IsRate set one earlier.
 */
using UnityEngine;
using UnityEngine.UI;


public class MenuManager : MonoBehaviour
{
    /// <summary>
    /// Static handle that other scripts use to reach this manager; it is assigned in Start.
    /// </summary>
    public static MenuManager instance;
    private GameplayManager gameplayManager;
    private Transform panelBlack;
    private Transform panelMenuDetail;
    /// <summary>
    /// Index of the open detail panel, where 0 means none; values 1 to 5 match the children of
    /// PanelMenuDetail named "1" to "5".
    /// </summary>
    private int menu;
    /// <summary>
    /// Set from outside through IsRate and used up the next time the menu returns to 0.
    /// </summary>
    private bool isRate;

    void Start()
    {
        instance = this;
        Init();
    }

    private void Init()
    {
        gameplayManager = GameplayManager.instance;
        Transform canvas = this.transform.parent.FindChild("Canvas");
        panelBlack = canvas.FindChild("PanelBlack");
        panelMenuDetail = canvas.FindChild("PanelMenuDetail");

        Button bClose = panelMenuDetail.FindChild("ButtonClose").GetComponent<Button>();
        // The close button uses the same listener with index 0, so closing is checked by the same
        // focus and tutorial rules as opening.
        bClose.onClick.AddListener(() => {
            MenuButtonListener(0);
        });

        Button bFansMail = canvas.FindChild("PanelMenu").FindChild("ButtonFansMail").GetComponent<Button>();
        bFansMail.onClick.AddListener(() =>
        {
            MenuButtonListener(1);
        });

        Button bEquipment = canvas.FindChild("PanelMenu").FindChild("ButtonEquipment").GetComponent<Button>();
        bEquipment.onClick.AddListener(() => {
            MenuButtonListener(2);
        });

        Button bMarketing = canvas.FindChild("PanelMenu").FindChild("ButtonMarketing").GetComponent<Button>();
        bMarketing.onClick.AddListener(() =>
        {
            MenuButtonListener(3);
        });

        Button bPowerUp = canvas.FindChild("PanelMenu").FindChild("ButtonPowerUp").GetComponent<Button>();
        bPowerUp.onClick.AddListener(() =>
        {
            MenuButtonListener(4);
        });

        Button bWardrobe = canvas.FindChild("PanelMenu").FindChild("ButtonWardrobe").GetComponent<Button>();
        bWardrobe.onClick.AddListener(() =>
        {
            MenuButtonListener(5);
        });
    }

    private void MenuButtonListener(int menu)
    {
        GameplayManager.FOCUS focus = gameplayManager.GetFocus();
        int pointerNow = TutorialManager.instance.GetPointerNow();
        // A click on the menu that is already open is always ignored. In GAMEPLAY focus a panel
        // can only open while none is open, and in MENUDETAIL focus a click only counts while a
        // panel is open, which lets the player switch panels or close. In TUTORIAL focus only the
        // menu the current step expects is accepted: for example, at pointer 5, Marketing (3)
        // passes and Equipment (2) is ignored.
        if (this.menu != menu && ((focus == GameplayManager.FOCUS.GAMEPLAY && this.menu == 0) ||
                                (focus == GameplayManager.FOCUS.MENUDETAIL && this.menu != 0) ||
                                (focus == GameplayManager.FOCUS.TUTORIAL && menu == 0 && (pointerNow == 2 || pointerNow == 7 || pointerNow == 15)) ||
                                (focus == GameplayManager.FOCUS.TUTORIAL && menu == 2 && pointerNow == 0) ||
                                (focus == GameplayManager.FOCUS.TUTORIAL && menu == 3 && pointerNow == 5) ||
                                (focus == GameplayManager.FOCUS.TUTORIAL && menu == 4 && pointerNow == 13)))
        {
            print("Menu Button Clicked..");
            this.menu = menu;
            // Index 0 gives focus back to gameplay; any other index gives it to the detail view.
            if (this.menu == 0)
            {
                gameplayManager.Focus(GameplayManager.FOCUS.GAMEPLAY);
            }
            else
            {
                gameplayManager.Focus(GameplayManager.FOCUS.MENUDETAIL);
            }
            RefreshMenuDetail();
            AudioManager.instance.AudioButton();
            // Interstitial ads are only requested once the tutorial is finished.
            if (GlobalVariable.instance.isTutorialDone)
            {
                AdmobExec.instance.ShowIntersitial(false);
            }

            //tutorial
            if ((focus == GameplayManager.FOCUS.TUTORIAL && menu == 0 && (pointerNow == 2 || pointerNow == 7 || pointerNow == 15)) ||
                                (focus == GameplayManager.FOCUS.TUTORIAL && menu == 2 && pointerNow == 0) ||
                                (focus == GameplayManager.FOCUS.TUTORIAL && menu == 3 && pointerNow == 5) ||
                                (focus == GameplayManager.FOCUS.TUTORIAL && menu == 4 && pointerNow == 13))
            {
                // These tutorial checks repeat the tutorial clauses of the gate, using the focus
                // read before Focus() changed it. The tutorial advances only when the click was
                // the expected tutorial step.
                TutorialManager.instance.NextPointer();
                TutorialManager.instance.Next();
                TutorialManager.instance.Show();
            }

            //rate
            if (this.menu == 0)
            {
                // The pending rate prompt waits until the detail panel closes, then the flag is
                // cleared so it runs once.
                if (this.isRate)
                {
                    this.isRate = false;
                    RateManager.instance.Init();
                }
            }
        }
    }

    private void RefreshMenuDetail()
    {
        bool isActive = true;
        if (menu == 0)
        {
            isActive = false;
        }
        panelBlack.gameObject.SetActive(isActive);
        panelMenuDetail.GetComponent<AnimationController>().SetActive(isActive);
        if (isActive)
        {
            // Every numbered child is hidden first, so only the one named by menu stays visible;
            // for example, menu 3 leaves only child "3" active.
            int cChild = 5;
            for (int i = 0; i < cChild; i++)
            {
                panelMenuDetail.FindChild(""+(i+1)).gameObject.SetActive(false);
            }
            panelMenuDetail.FindChild("" + menu).gameObject.SetActive(true);
        }
    }

    public int GetMenu()
    {
        return menu;
    }

    /// <summary>
    /// Arms the one-time rate prompt that runs on the next close.
    /// </summary>
    public void IsRate(bool b)
    {
        this.isRate = b;
    }
}
