/*
 * Runs a startup login check by requesting a web page and treating a download without an error as
 * a working connection. Awake shows the login panel, wires the retry button and starts the first
 * check. On success a flag lets Update count frame time up to timeMax seconds, then hide the panel
 * and call AdmobExec.instance.InitAdmob once. On failure the retry button is shown, and pressing
 * it starts the check again and hides the button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoginManager : MonoBehaviour
{
    private Transform panelLogin;
    private Text textContent;

    private float timeNow;
    private bool isStart;
    /// <summary>
    /// Delay in seconds between a successful check and hiding the panel; at 60 frames per second
    /// this is about 90 frames.
    /// </summary>
    private float timeMax = 1.5f;

    private void Awake()
    {
        panelLogin = transform.parent.FindChild("Canvas").FindChild("PanelLogin");
        textContent = panelLogin.FindChild("TextContent").GetComponent<Text>();
        panelLogin.gameObject.SetActive(true);

        Button bRetry = panelLogin.FindChild("ButtonRetry").GetComponent<Button>();
        // The lambda runs a new check and hides the button, so the button stays hidden until that
        // check fails again.
        bRetry.onClick.AddListener(() => RetryButtonListener());

        Login();
    }

    void RetryButtonListener()
    {
        Login();
        panelLogin.FindChild("ButtonRetry").GetComponent<AnimationController>().SetActive(false);
    }

    void Login()
    {
        textContent.text = "- On Progress -\nLogin Device..";
        StartCoroutine(checkInternetConnection((isConnected) =>
        {
            // handle connection status here
            if (isConnected)
            {
                print("Internet connected..");
                textContent.text = "Login Success!!";
                isStart = true;
            }
            else
            {
                print("No internet..");
                textContent.text = "- Login failed-\ncheck connection";
                panelLogin.FindChild("ButtonRetry").GetComponent<AnimationController>().SetActive(true);
            }
        }));
    }

    IEnumerator checkInternetConnection(System.Action<bool> action)
    {
        WWW www = new WWW("http://google.com");
        yield return www;
        // Any error text counts as offline; the callback gets false and the retry button
        // reappears.
        if (www.error != null)
        {
            action(false);
        }
        else
        {
            action(true);
        }
    }

    private void Update()
    {
        if (isStart)
        {
            if (timeNow >= timeMax)
            {
                // Clearing the flag here makes the panel hide and InitAdmob run only once after a
                // success.
                isStart = false;

                panelLogin.gameObject.SetActive(false);
                AdmobExec.instance.InitAdmob();
            }
            else
            {
                timeNow += Time.deltaTime;
            }
        }
    }
}
