/*
 * Plays a duet sequence on a second character. Show resets the state, dresses the character in a
 * random costume and starts the duet text animation. Update then fades four black overlay images
 * in while the character's x scale sweeps from 0 to -0.6, and starts the dance and effects once
 * both are done. End reverses this: the overlays fade out and the scale returns to 0 before the
 * dance flag clears. isShow and isEnd choose which phase Update runs, and Show and End each switch
 * the other off. Init runs from Start and resolves every transform that Show, End and ShowNote
 * use.
 */
using UnityEngine;
using UnityEngine.UI;

public class DuetManager : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so other objects can reach it from their own Start onward.
	/// </summary>
	public static DuetManager instance;

	private GraveyardManager graveyardManager;
	private Transform characterSide;
	private Transform textDuet;
	private Transform bgFx;
	private Transform frontFx;
	private Transform notes;
	/// <summary>
	/// Four overlay images faded together. Only index 0's alpha is checked to decide when a fade
	/// has finished.
	/// </summary>
	private Image[] black = new Image[4];

	private SpriteRenderer costumeHead;
	private SpriteRenderer costumeBody;
	private SpriteRenderer costumeUpperHandLeft;
	private SpriteRenderer costumeLowerHandLeft;
	private SpriteRenderer costumeUpperHandRight;
	private SpriteRenderer costumeLowerhandRight;
	private SpriteRenderer costumeUpperLegleft;
	private SpriteRenderer costumeLowerLegLeft;
	private SpriteRenderer costumeUpperLegRight;
	private SpriteRenderer costumeLowerLegRight;
	
	private bool isShow;
	private bool isEnd;

	/// <summary>
	/// True from the moment the show sweep reaches -0.6 until the end sweep gets back to 0. IsDance
	/// exposes it.
	/// </summary>
	private bool isDance;

	void Awake () {
		instance = this;
	}

	// Use this for initialization.
	void Start () {
		Init();
	}

	// Update is called once per frame.
	void Update () {
		if(isShow){
			// Recounted every frame. The phase ends only when the fade and the scale sweep are
			// both finished in the same frame.
			int count = 0;
			// Alpha rises about one unit per second, so starting from 0 the fade stops just past
			// 0.7, after roughly 0.7 seconds.
			if(black[0].color.a <= 0.7f){
				for(int i=0; i<black.Length; i++){
					black[i].color += new Color(0,0,0,1 * Time.deltaTime);
				}
			}else{
				count++;
			}
			// A negative x mirrors the character. At 3 units per second, going from 0 to -0.6
			// takes about 0.2 seconds. The scale is then snapped to exactly -0.6 and the dance
			// animation starts only once.
			if(characterSide.localScale.x > -0.6f){
				characterSide.localScale -= new Vector3(3 * Time.deltaTime, 0, 0);
			}else{
				count++;
				if(!isDance){
					isDance = true;
					characterSide.localScale = new Vector3(-0.6f, 0.6f, 1);
					characterSide.GetComponent<Animator>().Play("Dance0");
					characterSide.GetComponent<Animator>().SetBool("isDance", true);
				}
			}
			
			if(count >= 2){
				isShow = false;
				frontFx.gameObject.SetActive(true);
				// Back effects appear 0.3 seconds after the front effects, and the front effects
				// turn off after 6 seconds.
				Run.After(0.3f, delegate{
					bgFx.gameObject.SetActive(true);
				});
				Run.After(6.0f, delegate{
					frontFx.gameObject.SetActive(false);
				});
			}
		}
		
		if(isEnd){
			int count = 0;
			// Fades down about one unit per second until the alpha drops below zero.
			if(black[0].color.a >= 0){
				for(int i=0; i<black.Length; i++){
					black[i].color -= new Color(0,0,0,1 * Time.deltaTime);
				}
			}else{
				count++;
			}
			if(characterSide.localScale.x < 0){
				characterSide.localScale += new Vector3(3 * Time.deltaTime, 0, 0);
			}else{
				count++;
				if(isDance){
					isDance = false;
					// Snaps x to exactly 0, removing the overshoot left by the last step.
					characterSide.localScale = new Vector3(0, 0.6f, 1);
					characterSide.GetComponent<Animator>().SetBool("isDance", false);
				}
			}
			if(count >= 2){
				isEnd = false;
			}
		}
	}

	public void Show(){
		isShow = true;
		isEnd = false;
		
		// Starting at zero width with the animator's dance flag off means the sweep in Update
		// always begins from the same state.
		characterSide.localScale = new Vector3(0, 0.6f, 1);
		characterSide.GetComponent<Animator>().SetBool("isDance", false);

		RefreshContentCharacter();

		for(int i=0; i<black.Length; i++){
			black[i].color = new Color(0,0,0,0.0f);
		}
		textDuet.GetComponent<Animator>().Play("Show");
		CameraManager.instance.InitShake();
		AudioManager.instance.AudioBuy();
	}

	public void End(){
		isShow = false;
		isEnd = true;

		// Back effects are hidden at once. The front effects rely on the six-second timer started
		// in Show.
		bgFx.gameObject.SetActive(false);
		CameraManager.instance.InitShake();
	}
	
	public bool IsDance(){
		return isDance;
	}

	/// <summary>
	/// Takes a note from the graveyard pool, parents it under the notes container and initialises
	/// it relative to the character.
	/// </summary>
	public void ShowNote(){
		Transform note = graveyardManager.GetGraveyardNote();
		note.SetParent(notes);
		note.GetComponent<Note>().Init(characterSide);
	}

	void Init(){
		graveyardManager = GraveyardManager.instance;

		Transform canvas = transform.parent.FindChild("Canvas");
		Transform gameplay = transform.parent.FindChild("Gameplay");
		Transform duet = canvas.FindChild("PanelDuet");
		characterSide = gameplay.FindChild("CharacterSide");
		textDuet = duet.FindChild("TextDuet");
		bgFx = gameplay.FindChild("FX").FindChild("BgFx");
		frontFx = gameplay.FindChild("FX").FindChild("FrontFx");
		notes = gameplay.FindChild("Notes");

		Transform sprite = characterSide.FindChild("Sprite");
		costumeHead = sprite.FindChild("Head").FindChild("Nude").GetComponent<SpriteRenderer>();
		costumeBody = sprite.FindChild("Body").FindChild("Costume").GetComponent<SpriteRenderer>();
		costumeUpperHandLeft = sprite.FindChild("LeftHand").FindChild("Costume").GetComponent<SpriteRenderer>();
		costumeLowerHandLeft = sprite.FindChild("LeftHand").FindChild("Lower").FindChild("Costume").GetComponent<SpriteRenderer>();
		costumeUpperHandRight = sprite.FindChild("RightHand").FindChild("Costume").GetComponent<SpriteRenderer>();
		costumeLowerhandRight = sprite.FindChild("RightHand").FindChild("Lower").FindChild("Costume").GetComponent<SpriteRenderer>();
		costumeUpperLegleft = sprite.FindChild("LeftLeg").FindChild("Costume").GetComponent<SpriteRenderer>();
		costumeLowerLegLeft = sprite.FindChild("LeftLeg").FindChild("Lower").FindChild("Costume").GetComponent<SpriteRenderer>();
		costumeUpperLegRight = sprite.FindChild("RightLeg").FindChild("Costume").GetComponent<SpriteRenderer>();
		costumeLowerLegRight = sprite.FindChild("RightLeg").FindChild("Lower").FindChild("Costume").GetComponent<SpriteRenderer>();
		
		// Black1 keeps its Image on a child named Image, while Black2 to Black4 carry it directly.
		// All four start fully transparent.
		for(int i=0; i<black.Length; i++){
			if(i != 0){
				black[i] = duet.FindChild("Black" + (i+1)).GetComponent<Image>();
			}else{
				black[i] = duet.FindChild("Black" + (i+1)).FindChild("Image").GetComponent<Image>();
			}
			black[i].color = new Color(0,0,0,0.0f);
		}
	}

	void RefreshContentCharacter(){
		CostumeManager costumeManager = CostumeManager.instance;
		
		// Integer Random.Range excludes its upper bound, so with 6 head sprites number is 2 to 5
		// and the index number - 1 is 1 to 4. The same index is used for every body part so the
		// pieces match.
		int number = Random.Range(2, costumeManager.head.Length);
		costumeHead.sprite = costumeManager.head[number - 1];
		costumeBody.sprite = costumeManager.body[number - 1];
		costumeUpperHandLeft.sprite = costumeManager.upperHandLeft[number - 1];
		costumeLowerHandLeft.sprite = costumeManager.lowerHandLeft[number - 1];
		costumeUpperHandRight.sprite = costumeManager.upperHandRight[number - 1];
		costumeLowerhandRight.sprite = costumeManager.lowerhandRight[number - 1];
		costumeUpperLegleft.sprite = costumeManager.upperLegleft[number - 1];
		costumeLowerLegLeft.sprite = costumeManager.lowerLegLeft[number - 1];
		costumeUpperLegRight.sprite = costumeManager.upperLegRight[number - 1];
		costumeLowerLegRight.sprite = costumeManager.lowerLegRight[number - 1];
	}
}
