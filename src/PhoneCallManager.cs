/*
 * Runs a timed phone-call event and the reward picker it leads to. Update counts time and rings
 * the phone panel after 60 seconds, then hides it again after 15 seconds if nobody answers. Init
 * opens an alert with three hidden bonus panels, and exactly one of them holds a random reward
 * from 1 to 3, except at tutorial step 11, where panel 1 always holds reward 1. After a pick,
 * BonusCoroutine reveals all three panels. Yes offers a rewarded ad for a longer buff, and No
 * grants the base buff or shows an interstitial if the pick was empty. ButtonYesNoListener closes
 * the alert and restarts the ring cycle.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.Advertisements;


public class PhoneCallManager : MonoBehaviour {
    public static PhoneCallManager instance;
    /// <summary>
    /// Indexed directly by reward values 0 to 3, so it needs at least four sprites.
    /// </summary>
    public Sprite[] phoneRewardSprite;

    private Transform panelBlack;
    private Transform panelPhoneCall;
    private Transform panelAlertPhoneCall;
    private Text textContent;

    /// <summary>
    /// One slot per bonus panel, filled in InitCoroutine.
    /// </summary>
    private int[] reward;
    /// <summary>
    /// Reward under the chosen panel, where 0 means nothing; when granted it is cast to
    /// BuffManager.TYPE.
    /// </summary>
    private int rewardReal;
    /// <summary>
    /// Allows one pick per round; it is cleared when InitCoroutine starts.
    /// </summary>
    private bool isClicked;
    /// <summary>
    /// Whether the phone panel is currently ringing, which decides whether Update waits for the 60
    /// second or the 15 second limit.
    /// </summary>
    private bool isShown;
    /// <summary>
    /// Turns the ring timer in Update on or off.
    /// </summary>
    private bool isInit;
    private float time;

    void Start()
    {
        instance = this;
        Transform canvas = this.transform.parent.FindChild("Canvas");
        panelBlack = canvas.FindChild("PanelBlack");
        panelPhoneCall = canvas.FindChild("PanelPhoneCall");
        panelAlertPhoneCall = canvas.FindChild("PanelAlertPhoneCall");
        textContent = panelAlertPhoneCall.FindChild("TextContent").GetComponent<Text>();

        // bBonus is declared inside the loop body, so each lambda captures its own button.
        for (int i = 0; i < 3; i++)
        {
            Button bBonus = panelAlertPhoneCall.FindChild("PanelBonus" + (i + 1)).FindChild("Button").GetComponent<Button>();
            bBonus.onClick.AddListener(() =>
            {
                ButtonBonusListener(bBonus);
            });
        }

        Button bYes = panelAlertPhoneCall.FindChild("ButtonYes").GetComponent<Button>();
        bYes.onClick.AddListener(() =>
        {
            ButtonYesListener();
        });

        Button bNo = panelAlertPhoneCall.FindChild("ButtonNo").GetComponent<Button>();
        bNo.onClick.AddListener(() =>
        {
            ButtonNoListener();
        });

        // The ring cycle only starts by itself when the tutorial preference is already true;
        // otherwise it waits for SetInit.
        if (PlayerPrefsX.GetBool("tutorial") == true)
        {
            isInit = true;
        }
        else
        {
            isInit = false;
        }
        isShown = false;
        panelPhoneCall.GetComponent<AnimationController>().SetActive(false);
    }

    void Update()
    {
        if (isInit)
        {
            // While the timer is on, a call that is never answered repeats every 75 seconds: 60
            // idle, then 15 ringing, then hidden, with time reset to 0 at each switch.
            time += Time.deltaTime;
            if (!isShown)
            {
                if (time >= 60)
                {
                    time = 0;
                    isShown = true;
                    Ring();
                }
            }
            else
            {
                if (time >= 15)
                {
                    time = 0;
                    isShown = false;
                    panelPhoneCall.GetComponent<AnimationController>().SetActive(false);
                }
            }
        }
    }

    public void SetInit()
    {
        isInit = true;
        time = 0;
        isShown = false;
    }

    public void Ring()
    {
        panelPhoneCall.GetComponent<AnimationController>().SetActive(true);
        // The ring animation and the ring sound start 0.5 seconds after the panel is turned on.
        Run.After(0.5f, () => {
            panelPhoneCall.GetComponent<AnimationController>().Ring();
            AudioManager.instance.AudioRing();
        });
    }

    public void Init()
    {
        StartCoroutine(InitCoroutine());
    }

    IEnumerator InitCoroutine()
    {
        isClicked = false;
        // Bonus panels and both answer buttons are hidden before the 0.3 second pause, so only the
        // prompt text shows at first.
        panelBlack.gameObject.SetActive(true);
        textContent.text = "Choose one below..";
        panelAlertPhoneCall.GetComponent<AnimationController>().SetActive(true);
        for (int i = 0; i < 3; i++)
        {
            panelAlertPhoneCall.FindChild("PanelBonus" + (i + 1)).gameObject.SetActive(false);
        }
        panelAlertPhoneCall.FindChild("ButtonYes").gameObject.SetActive(false);
        panelAlertPhoneCall.FindChild("ButtonNo").gameObject.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        // Range with int arguments excludes the maximum, so the value is 1 to 3 and the index is 0
        // to 2. For example, value 2 at index 1 gives {0,2,0}.
        int rewardValue = UnityEngine.Random.Range(1, 4);
        int rewardIndex = UnityEngine.Random.Range(0, 3);
        reward = new int[3];
        reward[rewardIndex] = rewardValue;

        //tutorial
        GameplayManager.FOCUS focus = GameplayManager.instance.GetFocus();
        int pointerNow = TutorialManager.instance.GetPointerNow();
        if (focus == GameplayManager.FOCUS.TUTORIAL && pointerNow == 11)
        {
            // This matches ButtonBonusListener, which only accepts panel 1 at tutorial step 11.
            reward = new int[]{1,0,0};
        }
        for (int i = 0; i < 3; i++)
        {
            // The panels appear one after another, 0.1 seconds apart.
            AnimationController ac = panelAlertPhoneCall.FindChild("PanelBonus" + (i + 1)).GetComponent<AnimationController>();
            ac.ChangeReset();
            ac.SetActive(true);
            yield return new WaitForSeconds(0.1f);
        }

        // This stops the ring timer while the picker is open. ButtonYesNoListener turns it back
        // on.
        isInit = false;
    }
    private void ButtonBonusListener(Button b)
    {
        GameObject gObject = b.transform.parent.gameObject;
        // The panel number is the last character of the parent's name, so "PanelBonus2" gives 2;
        // only single-digit names work here.
        int number = int.Parse("" + gObject.name[gObject.name.Length - 1]);

        //tutorial
        GameplayManager.FOCUS focus = GameplayManager.instance.GetFocus();
        int pointerNow = TutorialManager.instance.GetPointerNow();
        if (number != 1 && focus == GameplayManager.FOCUS.TUTORIAL && pointerNow == 11)
        {
            return;
        }

        // Blocks further picks while the reveal coroutine runs.
        if (!isClicked)
        {
            isClicked = true;
            print("Bonus " + number + "..");
        
            StartCoroutine(BonusCoroutine(number));
        }
    }

    IEnumerator BonusCoroutine(int number)
    {
        // The panel number starts at 1 and the array index at 0.
        rewardReal = reward[number - 1];
        for (int i = 0; i < 3; i++)
        {
            // All three panels show their sprites, including the ones not picked.
            panelAlertPhoneCall.FindChild("PanelBonus" + (i + 1)).GetComponent<AnimationController>().Change(phoneRewardSprite[reward[i]]);
        }
        yield return new WaitForSeconds(1.8f);
        if (rewardReal != 0)
        {
            textContent.text = "Congratulation!";
        }
        else
        {
            textContent.text = "Bad Luck!";
        }
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < 3; i++)
        {
            if (number != (i + 1))
            {
                panelAlertPhoneCall.FindChild("PanelBonus" + (i + 1)).GetComponent<AnimationController>().SetActive(false);
            }
        }
        // With no reward, No takes Yes's position and shows alone. With a reward, Yes is shown and
        // No is mirrored across x: Yes at x=120 puts No at x=-120.
        Vector3 yesLocalPosition = panelAlertPhoneCall.FindChild("ButtonYes").localPosition;
        panelAlertPhoneCall.FindChild("ButtonNo").localPosition = yesLocalPosition;
        if (rewardReal != 0)
        {
            panelAlertPhoneCall.FindChild("ButtonYes").GetComponent<AnimationController>().SetActive(true);
            panelAlertPhoneCall.FindChild("ButtonNo").localPosition = new Vector3(-yesLocalPosition.x, yesLocalPosition.y, yesLocalPosition.z);
        }
        else
        {
            AudioManager.instance.AudioUnlucky();
        }
        panelAlertPhoneCall.FindChild("ButtonNo").GetComponent<AnimationController>().SetActive(true);

        //tutorial
        GameplayManager.FOCUS focus = GameplayManager.instance.GetFocus();
        int pointerNow = TutorialManager.instance.GetPointerNow();
        // The tutorial moves past step 11 only after the reveal is finished.
        if (focus == GameplayManager.FOCUS.TUTORIAL && pointerNow == 11)
        {
            TutorialManager.instance.NextPointer();
            TutorialManager.instance.Next();
            TutorialManager.instance.Show();
        }
    }

    private void ButtonYesListener()
    {
        //tutorial
        GameplayManager.FOCUS focus = GameplayManager.instance.GetFocus();
        int pointerNow = TutorialManager.instance.GetPointerNow();
        // At tutorial step 12 Yes is ignored, so the player has to press No.
        if (focus == GameplayManager.FOCUS.TUTORIAL && pointerNow == 12)
        {
            return;
        }

        // Yes is only shown when rewardReal is not 0. If no ad is ready, the 120 second buff is
        // given at once. Otherwise the buff comes later through HandleShowResult, while the alert
        // closes right away.
        if (!ShowRewardVideo(HandleShowResult))
        {
            BuffManager.instance.AddBuff((BuffManager.TYPE)rewardReal, 120);
            DebugManager.instance.Debug("\"Reach daily ADS\"\n(You just get normal reward..)");
        }
        ButtonYesNoListener();
    }

    private void ButtonNoListener()
    {
        // A reward gives the 120 second buff; an empty pick shows an interstitial instead.
        if (rewardReal != 0)
        {
            BuffManager.instance.AddBuff((BuffManager.TYPE)rewardReal, 120);
        }
        else
        {
            AdmobExec.instance.ShowIntersitial(true);
        }
        ButtonYesNoListener();            
    }

    private void ButtonYesNoListener()
    {
        // The timer and the ringing panel are reset, so the next ring comes a full 60 seconds
        // after the alert closes.
        time = 0;
        isShown = false;
        panelPhoneCall.GetComponent<AnimationController>().SetActive(false);
        panelBlack.gameObject.SetActive(false);
        panelAlertPhoneCall.GetComponent<AnimationController>().SetActive(false);
        isInit = true;
        AudioManager.instance.AudioButton();
        //tutorial
        GameplayManager.FOCUS focus = GameplayManager.instance.GetFocus();
        int pointerNow = TutorialManager.instance.GetPointerNow();
        // At tutorial step 12 the tutorial advances and focus is not set back to GAMEPLAY.
        if (focus == GameplayManager.FOCUS.TUTORIAL && pointerNow == 12)
        {
            TutorialManager.instance.NextPointer();
            TutorialManager.instance.Next();
            TutorialManager.instance.Show();
        }
        else
        {
            GameplayManager.instance.Focus(GameplayManager.FOCUS.GAMEPLAY);
        }

    }

    bool ShowRewardVideo(Action<ShowResult> handle)
    {
        if (Advertisement.IsReady())
        {
            ShowOptions opt = new ShowOptions();
            opt.resultCallback = handle;
            Advertisement.Show("rewardedVideo", opt);
            // Returning true only means the ad started; its result arrives later through handle.
            return true;
        }
        return false;
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Video completed. Offer a reward to the player.");
                if (rewardReal != 0)
                {
                    // A completed ad gives a 240 second buff, twice the 120 seconds given when the
                    // ad is skipped, fails or is not ready.
                    BuffManager.instance.AddBuff((BuffManager.TYPE)rewardReal, 240);
                }
                DebugManager.instance.Debug("\"ADS Success!\"\n(Reward added..)");
                AudioManager.instance.AudioBuy();
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                BuffManager.instance.AddBuff((BuffManager.TYPE)rewardReal, 120);
                DebugManager.instance.Debug("\"ADS Skipped\"\n(You just get normal reward..)");
                AudioManager.instance.AudioNo();
                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                BuffManager.instance.AddBuff((BuffManager.TYPE)rewardReal, 120);
                DebugManager.instance.Debug("\"ADS Error\"\n(You just get normal reward..)");
                AudioManager.instance.AudioNo();
                break;
        }
    }
}
