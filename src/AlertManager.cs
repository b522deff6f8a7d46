/*
 * Shows a modal yes/no alert for getting a diamond by watching a rewarded ad, or for quitting the
 * game. Start finds the sibling Canvas panels and texts and wires both buttons. Init then fills
 * the text for the chosen TYPE and opens the dim and alert panels. The stored type decides what
 * Yes does: request a rewarded video whose callback grants the diamond, or quit.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Events;

public class AlertManager : MonoBehaviour
{
  public static AlertManager instance;

  public enum TYPE
  {
    BUYDIAMOND = 1,
    EXIT = 2
  }

  private Transform panelBlack;
  private Transform panelAlert;
  private Transform panelAnimationTop;

  private Text textTitle;
  private Text textContent;

  /// <summary>
  /// Init sets this and both the Yes handler and the ad callback read it, so calling Init with EXIT
  /// while an ad plays stops that ad's reward.
  /// </summary>
  private TYPE type;

  void Start()
  {
    instance = this;

    // The canvas is looked up as a sibling of this object, not a child.
    Transform canvas = transform.parent.FindChild("Canvas");

    panelBlack = canvas.FindChild("PanelBlack");
    panelAlert = canvas.FindChild("PanelAlert");
    panelAnimationTop = canvas.FindChild("PanelAnimationTop");

    textTitle = panelAlert.FindChild("TextTitle").GetComponent<Text>();
    textContent = panelAlert.FindChild("TextContent").GetComponent<Text>();

    Button buttonYes = panelAlert.FindChild("ButtonYes").GetComponent<Button>();
    buttonYes.onClick.AddListener(delegate () {
      ButtonYesListener();
    });
    Button buttonNo = panelAlert.FindChild("ButtonNo").GetComponent<Button>();
    buttonNo.onClick.AddListener(delegate () {
      ButtonNoListener();
    });
  }

  public void Init(TYPE type)
  {
    this.type = type;

    if (this.type == TYPE.BUYDIAMOND)
    {
      textTitle.text = "- GET DIAMOND -";
      textContent.text = "By watching ADS from our partner, you will rewarded 1 diamond.\n\nIs that okay for you?";
    }
    else if (this.type == TYPE.EXIT)
    {
      textTitle.text = "- EXIT GAME -";
      textContent.text = "Are you sure want to exit the game?\n(Power up, and concert progress will be reseted)";
    }
    else
    {
      textTitle.text = string.Empty;
      textContent.text = string.Empty;
    }

    panelBlack.gameObject.SetActive(true);
    panelAlert.GetComponent<AnimationController>().SetActive(true);
  }

  private void ButtonYesListener()
  {
    if (type == TYPE.BUYDIAMOND)
    {
      // When no ad is ready nothing plays and a notice is shown instead.
      if (!ShowRewardVideo(HandleShowResult))
      {
        DebugManager.instance.Debug("\"Reach daily ADS\"\n(Try again tomorrow..)");
      }

      // The alert closes right after the ad is requested, whether or not it played; any reward
      // arrives later through HandleShowResult.
      ButtonNoListener();
    }
    else if (type == TYPE.EXIT)
    {
      Application.Quit();
    }
  }

  private void ButtonNoListener()
  {
    GameplayManager.instance.Focus(GameplayManager.FOCUS.GAMEPLAY);

    panelBlack.gameObject.SetActive(false);
    panelAlert.GetComponent<AnimationController>().SetActive(false);

    AudioManager.instance.AudioButton();
  }

  bool ShowRewardVideo(Action<ShowResult> handle)
  {
    if (Advertisement.IsReady())
    {
      // The Advertisement library invokes this handler with the video's outcome.
      var options = new ShowOptions { resultCallback = handle };
      Advertisement.Show("rewardedVideo", options);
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

        // A finished video saves one diamond, refreshes the money display and plays the diamond
        // animation and sound only when the alert is still in BUYDIAMOND mode; the success notice
        // shows either way.
        if (type == TYPE.BUYDIAMOND)
        {
          GlobalVariable.instance.SaveDiamond(1);
          GameplayManager.instance.RefreshOnlyMoney();
          panelAnimationTop.FindChild("Diamond").GetComponent<Animator>().Play("Payday");
          AudioManager.instance.AudioBuy();
        }

        DebugManager.instance.Debug("\"ADS Success!\"\n(Reward added..)");

        break;
      // Skipped and failed videos give nothing and play the refusal sound, which also shakes the
      // camera.
      case ShowResult.Skipped:
        Debug.LogWarning("Video was skipped.");
        DebugManager.instance.Debug("\"ADS Skipped\"\n(You didn't get the reward..)");
        AudioManager.instance.AudioNo();

        break;
      case ShowResult.Failed:
        Debug.LogError("Video failed to show.");
        DebugManager.instance.Debug("\"ADS Error\"\n(Check internet connection..)");
        AudioManager.instance.AudioNo();

        break;
    }
  }
}
