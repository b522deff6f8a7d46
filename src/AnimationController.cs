/*
 * Drives a UI element's Animator. SetActive and DanceChange cache the Animator and Button on first
 * use, then pick animation states by name. Change, ChangeSprite and ChangeReset swap the child
 * "Button" image between a new sprite and the one it first had.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimationController : MonoBehaviour {

    private Animator animator;
    private Button button;

    private bool isInit;

    private Sprite spriteDefault;
    private Sprite spriteChange;

	/// <summary>
	/// Activates the object only when true; hiding it is left to End. The state name appends the
	/// bool's text, so false plays "ActiveFalse".
	/// </summary>
	public void SetActive (bool isTrue) {
        if (!isInit)
        {
            animator = GetComponent<Animator>();
            button = GetComponent<Button>();

            isInit = true;
        }

        if (isTrue)
            gameObject.SetActive(true);

        if (button != null)
            button.interactable = isTrue;

        animator.Play("Active" + isTrue);
	}

    /// <summary>
    /// Uses the cached animator, so SetActive or DanceChange must have run first.
    /// </summary>
    public void Ring()
    {
        animator.Play("Ring");
    }

    public void Change (Sprite sprite)
    {
        if (spriteDefault == null)
        {
            spriteDefault = transform.FindChild("Button").GetComponent<Image>().sprite;
        }
        spriteChange = sprite;
        GetComponent<Animator>().Play("Change");
    }

    public void ChangeReset()
    {
        if (spriteDefault != null)
        {
            transform.FindChild("Button").GetComponent<Image>().sprite = spriteDefault;
        }
    }

    public void ChangeSprite ()
    {
        if (spriteChange != null)
        {
            transform.FindChild("Button").GetComponent<Image>().sprite = spriteChange;
        }
    }

    public void End ()
    {
        gameObject.SetActive(false);
    }

    public void DoNothing ()
    {

    }

    public void DanceChange ()
    {
        if (!isInit)
        {
            animator = GetComponent<Animator>();
            button = GetComponent<Button>();

            isInit = true;
        }
        // Unity's integer Random.Range excludes the upper bound, giving 1 to 4, so the states are
        // "Dance1" to "Dance4".
        int random = Random.Range(1, 5);
        if (!animator.GetBool("isDance"))
        {
            animator.Play("Standby");
        }
        else
        {
            animator.Play("Dance" + random);
        }
    }

}
