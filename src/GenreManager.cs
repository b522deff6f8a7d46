/*
 * Opens the genre picker before each concert and rates each genre from GlobalVariable.genre with
 * up to three stars. On a pick, it stores that genre's stars as musicRankValue, closes the picker
 * and calls GameplayManager.ConcertStart. The genre buttons are found by the child names "1", "2"
 * and so on, and are rewired on every Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class GenreManager : MonoBehaviour
{
    public static GenreManager instance;

    private Transform panelBlack;
    private Transform panelGenre;
    private Transform contentGenre;

    private int number;
    private int[] starRate = new int[6];

    void Awake()
    {
        // Set in Awake so the instance exists before any Start runs.
        instance = this;
    }

    void Start () 
    {
        Transform canvas = transform.parent.FindChild("Canvas");
        panelBlack = canvas.FindChild("PanelBlack");
        panelGenre = canvas.FindChild("PanelGenre");
        contentGenre = panelGenre.FindChild("ContentGenre");
	}
	
	public void Init () 
    {
        GameplayManager.FOCUS focusNow = GameplayManager.instance.GetFocus();

        // During the tutorial, focus stays TUTORIAL so the tutorial step checks keep matching.
        if(focusNow != GameplayManager.FOCUS.TUTORIAL)
        {
            GameplayManager.instance.Focus(GameplayManager.FOCUS.GENRE);
        }

        panelBlack.gameObject.SetActive(true);
        panelGenre.GetComponent<AnimationController>().SetActive(true);

        // Children must be named 1 through childCount, and starRate holds six entries, so at most
        // six genres fit.
        for(int a = 0; a < contentGenre.childCount; a++)
        {
            Button bGenre = contentGenre.FindChild("" + (a + 1)).GetComponent<Button>();
            // Clearing listeners first keeps repeated Init calls from stacking duplicate handlers.
            bGenre.onClick.RemoveAllListeners();
            bGenre.onClick.AddListener(() =>
            {
                ButtonGenreListener(bGenre);
            });

            RefreshContent(a + 1);
        }
	}

    private void ButtonGenreListener(Button b)
    {
        // The button's object name is parsed as the genre number, so it must be numeric.
        number = int.Parse(b.gameObject.name);
        print("Genre " + number + " clicked..");

        GameplayManager.FOCUS focusNow = GameplayManager.instance.GetFocus();

        if(focusNow != GameplayManager.FOCUS.TUTORIAL)
        {
            GameplayManager.instance.Focus(GameplayManager.FOCUS.GAMEPLAY);
        }

        // Uses the star count stored by the latest RefreshContent.
        GlobalVariable.instance.musicRankValue = starRate[number - 1];

        panelBlack.gameObject.SetActive(false);
        panelGenre.GetComponent<AnimationController>().SetActive(false);
        GameplayManager.instance.ConcertStart();
    }

    private void RefreshContent(int number)
    {
        Transform actContent = contentGenre.FindChild("" + number);
        Text textRate = actContent.FindChild("TextRate").GetComponent<Text>();

        int rateRemainder = GlobalVariable.instance.genre[number - 1];
        int genreMax = 5;
        int starCount = 0;

        // Stars cost 5, 10 and 15 rate points in turn. Example: rate 22 drops to 17 (1 star, max
        // 10), then to 7 (2 stars, max 15), and stops at 15, showing "Rate: 7/15". Rate 30 reaches
        // 3 stars and shows MAX.
        for(int a = 0; a < 3; a++)
        {
            int multiplier = (a + 1) * 5;

            if(rateRemainder >= multiplier)
            {
                genreMax = 5 + multiplier;
                rateRemainder -= multiplier;
                starCount = a + 1;
            }
            else
            {
                break;
            }
        }

        if(starCount < 3)
        {
            textRate.text = "Rate: " + rateRemainder + "/" + genreMax;
        }
        else
        {
            textRate.text = "Rate: MAX";
        }

        starRate[number - 1] = starCount;

        Transform stars = actContent.FindChild("Star");

        for(int a = 0; a < 3; a++)
        {
            Image iconStar = stars.FindChild("" + (a + 1)).FindChild("Star").GetComponent<Image>();

            // Earned stars are drawn white and the rest grey.
            if(a < starCount)
            {
                iconStar.color = new Color(1, 1, 1, 1);
            }
            else
            {
                iconStar.color = new Color(0.5f, 0.5f, 0.5f, 1);
            }
        }
    }

    public int GetNumber()
    {
        return number;
    }
}
