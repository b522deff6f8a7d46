/*
 * Runs the main idle-clicker loop. Once Init has cached the scene objects and wired the buttons,
 * Update pays the per-second income, counts down a running concert, brings in the coffee panel and
 * fires automatic taps while a finger is held. A concert starts at the concert button, goes
 * through the genre picker, which calls ConcertStart, and ends in ConcertDone once taps and the
 * clock have drained timeProgressNow to zero. The focus value decides which buttons respond, and
 * the tutorial step read from TutorialManager decides when a concert, the phone call or the
 * diamond button advances the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GameplayManager : MonoBehaviour
{
    /// <summary>
    /// Numbering starts at 1, so a FOCUS field's default value of 0 matches no member until Init
    /// calls Focus(GAMEPLAY).
    /// </summary>
    public enum FOCUS
    {
        GAMEPLAY = 1,
        MENUDETAIL,
        ALERT,
        TUTORIAL,
        GENRE,
    }

    public static GameplayManager instance;
    /// <summary>
    /// Set at the end of Init. Update does nothing until then, because every branch uses references
    /// that Init looks up. The flag is static, so it is shared by all instances.
    /// </summary>
    public static bool isInit;

    /// <summary>
    /// The screen that currently owns input. The button listeners and the Escape check test it
    /// before acting.
    /// </summary>
    private FOCUS focus;

    private GlobalVariable globalVariable;
    private GraveyardManager graveyardManager;
    private AudioManager audioManager;
    private DuetManager duetManager;

    private Transform panelTap;
    private Transform panelProgress;
    private Transform panelConcert;
    private Transform panelCoffee;
    private Transform panelFacebookShare;
    private Transform panelDailyGift;
    private Transform panelPhoneCall;
    private Transform panelAnimationTop;
    private Transform notes;

    private Text textDiamondTotal;
    private Text textMoneyTotal;
    private Text textMoneyIncrement;
    private Text textMoneyConcert;

    private Text textProgressTime;
    private RectTransform progressReal;

    private Animator characterController;

    /// <summary>
    /// Accumulates seconds for the income tick; each whole second pays moneyIncrement once.
    /// </summary>
    private float time;
    /// <summary>
    /// Seconds accumulated toward the next one-second step of the concert countdown.
    /// </summary>
    private float timeProgress;
    /// <summary>
    /// Seconds left in the running concert. It drops by one per second and by 5 or 15 per tap, and
    /// a tap clamps it at zero.
    /// </summary>
    private float timeProgressNow;
    /// <summary>
    /// Concert length in seconds, set by ConcertStart. RefreshProgress divides by it, so it must be
    /// set before the first refresh.
    /// </summary>
    private float timeProgressMax;
    /// <summary>
    /// Time since the last automatic tap while holding; one tap fires per tenth of a second.
    /// </summary>
    private float timeHold;
    /// <summary>
    /// Concert seconds counted while no coffee panel is on screen; at 100 the panel appears.
    /// </summary>
    private float timeCoffee;
    private float timeHoldVisualize;

    private bool isConcert;
    private bool isHold;
    private bool isHoldVisualize;
    private bool isCoffee;
    /// <summary>
    /// True for 5 seconds after the coffee button is used; each tap then removes 15 seconds from
    /// the concert clock instead of 5.
    /// </summary>
    private bool isAura;

    void Start()
    {
        instance = this;
        Init();
    }

    void Update()
    {
        if(isInit)
        {
            //MONEY INCREMENT
            if(time >= 1f)
            {
                // Subtracting one instead of resetting to zero keeps the fraction beyond the whole
                // second for the next tick.
                time--;
                globalVariable.SaveMoney(globalVariable.moneyIncrement);
                RefreshOnlyMoney();
            }
            else
            {
                time += Time.deltaTime;
            }

            //CONCERT
            if(isConcert)
            {
                if(timeProgressNow > 0)
                {
                    // Same one-second stepping as the income tick: each elapsed second lowers the
                    // remaining time by one and redraws the bar and label.
                    if(timeProgress >= 1)
                    {
                        timeProgress--;
                        timeProgressNow--;
                        RefreshProgress();
                    }
                    else
                    {
                        timeProgress += Time.deltaTime;
                    }
                }
                else
                {
                    // The time is up, counted down or tapped away (a tap stops it at zero).
                    ConcertDone();
                }

                // While a concert runs with no coffee panel showing, 100 seconds of concert time
                // bring the panel in at x = -400.
                if(!isCoffee)
                {
                    timeCoffee += Time.deltaTime;
                    if(timeCoffee >= 100f)
                    {
                        timeCoffee = 0;
                        isCoffee = true;
                        panelCoffee.localPosition = new Vector2(-400, 0);
                    }
                }
            }

            //HOLD
            if(isHold)
            {
                timeHold += Time.deltaTime;
                // For example, at 60 frames per second about six frames pass between taps, giving
                // ten taps per second.
                if(timeHold >= 1f / 10)
                {
                    timeHold -= 1f / 10;
                    TapButtonListener();
                }

                if(isHoldVisualize)
                {
                    // The hold hint hides itself after 5 seconds of holding.
                    timeHoldVisualize += Time.deltaTime;
                    if(timeHoldVisualize >= 5f)
                    {
                        HoldVisualize(false);
                    }
                }
            }

            //COFFEE
            if(isCoffee && isConcert)
            {
                // The panel slides right at 100 units per second from -400 to 400, so it stays
                // about 8 seconds before it resets and the 100-second count starts again.
                panelCoffee.localPosition += new Vector3(100f * Time.deltaTime, 0, 0);
                if(panelCoffee.localPosition.x >= 400f)
                {
                    timeCoffee = 0;
                    isCoffee = false;
                    panelCoffee.localPosition = new Vector2(-400, 0);
                }
            }

            //BACK BUTTON
            if(Input.GetKey(KeyCode.Escape) && focus == FOCUS.GAMEPLAY)
            {
                // The exit alert opens only while focus is GAMEPLAY; on any other screen the key
                // is ignored here.
                AlertManager.instance.Init(AlertManager.TYPE.EXIT);
            }
        }
    }

    private void Init()
    {
        // All four managers are read from this same GameObject, so they must sit beside this
        // component.
        globalVariable = GetComponent<GlobalVariable>();
        graveyardManager = GetComponent<GraveyardManager>();
        audioManager = GetComponent<AudioManager>();
        duetManager = GetComponent<DuetManager>();

        // Objects are found by exact child names under the parent's Canvas and Gameplay children.
        // A renamed object makes FindChild return null, and the chained lookups after it then
        // throw.
        Transform canvas = transform.parent.FindChild("Canvas");
        panelTap = canvas.FindChild("PanelTap");
        panelProgress = canvas.FindChild("PanelProgress");
        panelConcert = canvas.FindChild("PanelConcert");
        panelCoffee = canvas.FindChild("PanelCoffee");
        panelFacebookShare = canvas.FindChild("PanelFacebookShare");
        panelDailyGift = canvas.FindChild("PanelDailyGift");
        panelPhoneCall = canvas.FindChild("PanelPhoneCall");
        panelAnimationTop = canvas.FindChild("PanelAnimationTop");
        Transform gameplay = transform.parent.FindChild("Gameplay");
        notes = gameplay.FindChild("Notes");
        characterController = gameplay.FindChild("Character").GetComponent<Animator>();

        textDiamondTotal = canvas.FindChild("PanelDiamond").FindChild("TextDiamondTotal").GetComponent<Text>();
        textMoneyTotal = canvas.FindChild("PanelMoney").FindChild("TextMoneyTotal").GetComponent<Text>();
        textMoneyIncrement = canvas.FindChild("PanelMoney").FindChild("TextMoneyIncrement").GetComponent<Text>();
        textMoneyConcert = canvas.FindChild("PanelConcert").FindChild("TextMoneyConcert").GetComponent<Text>();

        textProgressTime = panelProgress.FindChild("TextProgressTime").GetComponent<Text>();
        progressReal = panelProgress.FindChild("ProgressReal").GetComponent<RectTransform>();

        Button bTap = canvas.FindChild("PanelTap").GetComponent<Button>();
        // Each lambda only forwards the click; the listener itself checks focus and tutorial step.
        bTap.onClick.AddListener(() =>
        {
            TapButtonListener();
        });

        Button bPlusDiamond = canvas.FindChild("PanelDiamond").FindChild("ButtonPlusDiamond").GetComponent<Button>();
        bPlusDiamond.onClick.AddListener(() =>
        {
            PlusDiamondButtonListener();
        });

        Button bConcert = panelConcert.FindChild("ButtonConcert").GetComponent<Button>();
        bConcert.onClick.AddListener(() =>
        {
            ConcertButtonListener(bConcert);
        });

        Button bCoffee = panelCoffee.FindChild("ButtonCoffee").GetComponent<Button>();
        bCoffee.onClick.AddListener(() =>
        {
            CoffeeButtonListener();
        });

        Button bFBShare = panelFacebookShare.FindChild("ButtonFacebookShare").GetComponent<Button>();
        bFBShare.onClick.AddListener(() =>
        {
            FacebookShareButtonListener();
        });

        Button bDailyGift = panelDailyGift.FindChild("ButtonDailyGift").GetComponent<Button>();
        bDailyGift.onClick.AddListener(() =>
        {
            DailyGiftButtonListener();
        });

        Button bPhoneCall = panelPhoneCall.FindChild("ButtonPhoneCall").GetComponent<Button>();
        bPhoneCall.onClick.AddListener(() =>
        {
            PhoneCallButtonListener();
        });

        // The money rates are recomputed before the texts that show them are drawn.
        RefreshValue();
        RefreshAllText();
        Focus(FOCUS.GAMEPLAY);

        time = 0;

        // Set only after every reference exists, so Update can rely on them.
        isInit = true;
        isConcert = false;

        // The share and daily gift panels show only once the stored next-available time has
        // passed.
        if(DateTime.Now >= GlobalVariable.instance.dailyShare)
        {
            panelFacebookShare.GetComponent<AnimationController>().SetActive(true);
        }
        else
        {
            panelFacebookShare.GetComponent<AnimationController>().SetActive(false);
        }

        if(DateTime.Now >= GlobalVariable.instance.dailyGift)
        {
            panelDailyGift.GetComponent<AnimationController>().SetActive(true);
        }
        else
        {
            panelDailyGift.GetComponent<AnimationController>().SetActive(false);
        }
    }

    private void ConcertDone()
    {
        // The tutorial step read here decides whether the end of the concert advances the
        // tutorial.
        int step = TutorialManager.instance.GetPointerNow();

        print("Concert done..");

        // Must be cleared before RefreshAllText, which uses it to bring back the concert button
        // and hide the progress panel. Clearing it also stops Update's countdown from calling this
        // method again.
        isConcert = false;

        globalVariable.ConcertDone();
        RefreshAllText();

        panelAnimationTop.FindChild("Coin").GetComponent<Animator>().Play("Payday");
        DuetManager.instance.End();

        //AUDIO
        AudioManager.instance.AudioBuy();
        AudioManager.instance.AudioMoney();
        // Genre 0 is passed to AudioManager after a concert, while ConcertStart passes the picked
        // genre number, which starts at 1.
        AudioManager.instance.AudioGenre(0);

        if(focus == FOCUS.TUTORIAL)
        {
            // The end of a concert advances the tutorial only at steps 4, 9 and 17, after a
            // 1.5-second delay. Step 17 also hides the hold hint that ConcertStart showed at step
            // 16.
            if(step == 4 || step == 9 || step == 17)
            {
                if(step == 17)
                {
                    panelTap.FindChild("ImageHold").gameObject.SetActive(false);
                }

                Run.After(1.5f, () =>
                {
                    TutorialManager.instance.NextPointer();
                    TutorialManager.instance.Next();
                    TutorialManager.instance.Show();
                });
            }
        }

        // A coffee panel still on screen is sent back to -400 and its timer cleared, since the
        // slide in Update runs only during a concert and would leave it frozen in place.
        if(isCoffee)
        {
            timeCoffee = 0;
            isCoffee = false;
            panelCoffee.localPosition = new Vector2(-400, 0);
        }

        characterController.SetBool("isDance", false);
    }

    private void RefreshProgress()
    {
        float sizePanelProgress = 490;
        // The fill grows with elapsed time. Example: max 200 and 150 seconds left give percentage
        // 25, width 0.25 × 490 = 122.5, x = 0.75 × -245 = -183.75, and the label "-2:30".
        float percentage = 100 - (timeProgressNow / timeProgressMax) * 100;

        float xPositionReal = (100 - percentage) / 100 * (-sizePanelProgress / 2);
        float xSizeReal = percentage / 100 * sizePanelProgress;

        int labelMinute = (int)(timeProgressNow / 60);
        int labelSecond = (int)(timeProgressNow % 60);

        progressReal.localPosition = new Vector3(xPositionReal, progressReal.localPosition.y, progressReal.localPosition.z);
        progressReal.sizeDelta = new Vector2(xSizeReal, progressReal.sizeDelta.y);

        // Seconds below ten get a leading zero, so 65 seconds left shows "-1:05" rather than
        // "-1:5".
        if(labelSecond >= 10)
        {
            textProgressTime.text = "-" + labelMinute + ":" + labelSecond;
        }
        else
        {
            textProgressTime.text = "-" + labelMinute + ":0" + labelSecond;
        }
    }

    public FOCUS GetFocus()
    {
        return focus;
    }

    public void Focus(FOCUS focus)
    {
        this.focus = focus;
    }

    public void RefreshValue()
    {
        // Both rates are computed inside GlobalVariable; the texts are drawn only by
        // RefreshOnlyMoney.
        globalVariable.CountMoneyIncrement();
        globalVariable.CountMoneyConcert();
    }

    public void RefreshOnlyMoney()
    {
        textDiamondTotal.text = "" + globalVariable.diamondTotal;
        textMoneyTotal.text = globalVariable.MoneyToString(globalVariable.moneyTotal);
        textMoneyIncrement.text = globalVariable.MoneyToString(globalVariable.moneyIncrement) + " /s";
        textMoneyConcert.text = globalVariable.MoneyToString(globalVariable.moneyConcert);
    }

    public void RefreshAllText()
    {
        RefreshOnlyMoney();

        // A duet is ready on every twelfth finished concert, excluding zero: doneConcert 12 shows
        // "Duet Ready!", while 25 shows "Duet In: 1/12". ConcertStart uses the same test to show
        // the duet.
        if(GlobalVariable.instance.doneConcert != 0 && GlobalVariable.instance.doneConcert % 12 == 0)
        {
            panelConcert.FindChild("TextProgressDuet").GetComponent<Text>().text = "Duet Ready!";
        }
        else
        {
            panelConcert.FindChild("TextProgressDuet").GetComponent<Text>().text = "Duet In: " + GlobalVariable.instance.doneConcert % 12 + "/" + 12;
        }

        // The concert button and duet text show only between concerts, and the progress panel only
        // during one.
        panelConcert.FindChild("ButtonConcert").GetComponent<AnimationController>().SetActive(!isConcert);
        panelConcert.FindChild("TextProgressDuet").gameObject.SetActive(!isConcert);
        panelProgress.GetComponent<AnimationController>().SetActive(isConcert);
    }

    public void PointerDownListener()
    {
        // Held auto-tapping turns on only when the GODHAND buff value is exactly 1;
        // PointerUpListener turns it off.
        if(BuffManager.instance.GetBuffValue(BuffManager.TYPE.GODHAND) == 1)
        {
            isHold = true;
        }
    }

    public void PointerUpListener()
    {
        isHold = false;
    }

    public void HoldVisualize(bool b)
    {
        isHoldVisualize = b;
        timeHoldVisualize = 0;

        // Turning it on only restarts the 5-second timer, since ConcertStart shows the image.
        // Turning it off hides the image here.
        if(!isHoldVisualize)
        {
            panelTap.FindChild("ImageHold").gameObject.SetActive(b);
        }
    }

    public void ConcertStart()
    {
        timeProgress = 0;
        // Each finished concert adds 200 seconds, capped at one hour: doneConcert 0 gives 200 and
        // 17 gives 3600, while 18 would give 3800 and is held at 3600.
        timeProgressMax = (globalVariable.doneConcert + 1) * 200;

        if(timeProgressMax >= 3600)
        {
            timeProgressMax = 3600;
        }

        // The countdown starts full, so the first refresh draws an empty bar and the full time.
        timeProgressNow = timeProgressMax;
        RefreshProgress();

        isConcert = true;

        if(GlobalVariable.instance.doneConcert != 0 && GlobalVariable.instance.doneConcert % 12 == 0)
        {
            // Shown half a second after the concert starts.
            Run.After(0.5f, () => 
            {
                DuetManager.instance.Show();
            });
        }

        RefreshAllText();

        int step = TutorialManager.instance.GetPointerNow();

        // At tutorial steps 3, 8 and 16, starting a concert advances the tutorial, and step 16
        // swaps the pointer for the hold hint.
        if(focus == FOCUS.TUTORIAL && (step == 3 || step == 8 || step == 16))
        {
            TutorialManager.instance.NextPointer();
            TutorialManager.instance.Next();
            TutorialManager.instance.Show();

            if(step == 16)
            {
                TutorialManager.instance.GetPointer().gameObject.SetActive(false);
                panelTap.FindChild("ImageHold").gameObject.SetActive(true);
            }
        }
        else
        {
            // Outside those steps, the hold hint reappears only while a hold visualization is
            // still running.
            if(isHoldVisualize)
            {
                panelTap.FindChild("ImageHold").gameObject.SetActive(true);
            }
        }

        // The genre number picked in GenreManager selects the concert music.
        AudioManager.instance.AudioGenre(GenreManager.instance.GetNumber());
    }

    private void TapButtonListener()
    {
        if(isConcert)
        {
            // Both manual taps and automatic taps from Update count only during a concert on the
            // gameplay or tutorial screen, so an alert or the genre picker blocks them.
            if(focus == FOCUS.GAMEPLAY || focus == FOCUS.TUTORIAL)
            {
                if(timeProgressNow > 0)
                {
                    if(isAura)
                    {
                        // The clock never goes below zero: with 3 seconds left, an aura tap sets
                        // it to 0, and the next tap or Update frame ends the concert.
                        timeProgressNow = Math.Max(0, timeProgressNow - 15);
                    }
                    else
                    {
                        timeProgressNow = Math.Max(0, timeProgressNow - 5);
                    }

                    RefreshProgress();

                    // A note comes from the pool, possibly a fresh inactive clone, and is moved
                    // under Notes before Note.Init receives the character's transform.
                    Transform createNote = graveyardManager.GetGraveyardNote();
                    createNote.SetParent(notes);
                    createNote.GetComponent<Note>().Init(characterController.transform);

                    if(duetManager.IsDance())
                    {
                        duetManager.ShowNote();
                    }

                    audioManager.AudioTap();
                }
                else
                {
                    ConcertDone();
                }
            }
        }
    }

    private void PlusDiamondButtonListener()
    {
        int step = TutorialManager.instance.GetPointerNow();

        // The diamond button works in gameplay, or in the tutorial only at step 18.
        if(focus == FOCUS.GAMEPLAY || (focus == FOCUS.TUTORIAL && step == 18))
        {
            print("Plus Diamond..");
            AlertManager.instance.Init(AlertManager.TYPE.BUYDIAMOND);
            audioManager.AudioButton();

            // Step 18 ends the tutorial. The flag is stored in PlayerPrefs and read back into
            // GlobalVariable, focus moves to the alert, and the tutorial closes.
            if(focus == FOCUS.TUTORIAL && step == 18)
            {
                PlayerPrefsX.SetBool("tutorial", true);
                globalVariable.isTutorialDone = PlayerPrefsX.GetBool("tutorial");
                Focus(FOCUS.ALERT);
                PhoneCallManager.instance.SetInit();
                TutorialManager.instance.Close();
            }
        }
    }

    private void ConcertButtonListener(Button b)
    {
        int step = TutorialManager.instance.GetPointerNow();

        if(!isConcert)
        {
            // Only the picker opens here, and only the dance animation starts. The concert itself
            // begins in ConcertStart when a genre button is pressed.
            if(focus == FOCUS.GAMEPLAY || (focus == FOCUS.TUTORIAL && (step == 3 || step == 8 || step == 16)))
            {
                print("Concert..");
                audioManager.AudioButton();
                GenreManager.instance.Init();

                if(focus == FOCUS.TUTORIAL)
                {
                    TutorialManager.instance.GetPointer().gameObject.SetActive(false);
                }

                characterController.SetBool("isDance", true);
                characterController.Play("Dance0");
            }
        }
    }

    private void CoffeeButtonListener()
    {
        // Coffee works only on the gameplay screen, not during the tutorial.
        if(focus == FOCUS.GAMEPLAY)
        {
            print("Coffee Share..");

            // Claiming the coffee hides the panel and restarts the 100-second count.
            timeCoffee = 0;
            isCoffee = false;
            panelCoffee.localPosition = new Vector2(-400, 0);

            characterController.Play("AuraStart");
            isAura = true;

            audioManager.AudioCoffee();
            CameraManager.instance.InitShake();

            // After 5 seconds the aura ends and taps return to removing 5 seconds.
            Run.After(5f, () => 
            {
                isAura = false;
                characterController.Play("AuraEnd");
            });

            audioManager.AudioButton();
        }
    }

    private void FacebookShareButtonListener()
    {
        if(focus == FOCUS.GAMEPLAY)
        {
            print("Facebook Share..");

            FACEBOOK.instance.FaceBookShare();

            audioManager.AudioButton();
        }
    }

    private void DailyGiftButtonListener()
    {
        if(focus == FOCUS.GAMEPLAY)
        {
            print("Daily Gift..");
            // Focus moves to ALERT before the gift screen opens, so the gameplay buttons stop
            // responding while it is up.
            Focus(FOCUS.ALERT);
            DailyGiftManager.instance.Init();

            audioManager.AudioButton();
        }
    }

    private void PhoneCallButtonListener()
    {
        int step = TutorialManager.instance.GetPointerNow();

        if(focus == FOCUS.GAMEPLAY || (focus == FOCUS.TUTORIAL && step == 10))
        {
            print("Phone Call..");
            PhoneCallManager.instance.Init();
            audioManager.AudioButton();

            // At tutorial step 10 the tutorial advances and focus stays TUTORIAL; in every other
            // case focus moves to ALERT.
            if(focus == FOCUS.TUTORIAL && step == 10)
            {
                TutorialManager.instance.NextPointer();
                TutorialManager.instance.Next();
                TutorialManager.instance.Show();
            }
            else
            {
                Focus(FOCUS.ALERT);
            }
        }
    }
}
