/*
 * Shows a short message in a debug panel and hides it about five seconds later, timed in Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugManager : MonoBehaviour {

    public static DebugManager instance;

    private Transform panelDebug;
    private Text textDebug;
    private bool isDebug;
    private float time;

    private void Awake()
    {
        instance = this;
    }

    void Start () {
        Init();
	}

    private void Update()
    {
        if (isDebug)
        {
            time += Time.deltaTime;
            if (time>=5)
            {
               
                // Resetting to zero readies the timer for the next message.
                time = 0;
                isDebug = false;
                panelDebug.GetComponent<AnimationController>().SetActive(false);


            }
        }
    }

    void Init()
    {
        Transform canvas = transform.parent.FindChild("Canvas");
        panelDebug = canvas.FindChild("PanelDebug");
        textDebug = panelDebug.FindChild("Text").GetComponent<Text>();
    }

    public void Debug(string s)
    {
        // time is not reset here, so a message sent while another is showing is hidden when the
        // earlier five seconds run out.
        isDebug = true;
        textDebug.text = s;
        panelDebug.GetComponent<AnimationController>().SetActive(true);
    }
}
