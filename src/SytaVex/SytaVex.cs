/*
 * Runs a Unity jumping game with a park mode: player slots, popups, asset loading, sound gating
 * and theme choice. ResourcesManager loads numbered prefabs and sprites in Awake, and the other
 * classes read them through a shared Game. A PlayerSlot gets its platform in SetGame, seats a
 * player in Start, then rises into view once the game status becomes WillPlaying. Popups are built
 * from those prefabs and wire their buttons so that each click runs any callback and then destroys
 * the popup. SoundManager only lets an effect through when effects are enabled and its short
 * per-effect delay has passed, and Themes picks a sky index from the player's level.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

namespace SytaVex {
	/// <summary>
	/// One seat in the match. Callers must set angle before SetGame and call SetGame before Start,
	/// because SetGame rotates the platform by angle and Start reads game when it creates the
	/// player.
	/// </summary>
	public class PlayerSlot : MonoBehaviour
	{
		public Game game { get; set; }
		public Player player { get; set; }
		/// <summary>
		/// Number of times a collider tagged "Beam" entered this slot's trigger since the last
		/// Reset.
		/// </summary>
		public int beamNbTurn { get; private set; }
		public float angle { get; set; }
		/// <summary>
		/// A value of 0 seats the shared game.player here; any other value spawns a new player
		/// driven by IA.
		/// </summary>
		public float num { get; set; }

		/// <summary>
		/// Ensures the rise animation in Update is started once, not on every frame of WillPlaying.
		/// </summary>
		private bool _animDone = false;

		void Awake()
		{
			Reset ();
		}

		public void SetGame(Game game)
		{
			this.game = game;
			GameObject platform = GameObject.Instantiate(this.game.resourcesManager.GetPlatform(), transform);
			platform.transform.localEulerAngles = Vector3.up * angle;
		}
		
		void Start()
		{
			AddPlayer();

			// Runs after AddPlayer, so the player keeps the slot's starting position while the
			// slot itself drops 10 units and a GoUp component is attached.
			if(num != 0)
			{
				transform.position += Vector3.down * 10;
				GoUp goUp = gameObject.AddComponent<GoUp>();
				goUp.game = game;

				// Hidden until Update scales it back to 1.
				player.transform.localScale = Vector3.zero;
			}
		}

		void Update()
		{
			// On the first WillPlaying frame the slot tweens to Y 0 over 0.5 s, and only then does
			// the player grow to full size over another 0.5 s, so the whole reveal takes 1 s.
			if(game.status == Game.Status.WillPlaying && _animDone == false)
			{
				transform.DOMoveY (0, 0.5f).OnComplete(() =>
				{ 
					player.transform.DOScale (1, 0.5f);
				});

				// Set as soon as the tween starts; otherwise every later frame would start a new
				// tween.
				_animDone = true;
			}
		}

		void OnTriggerEnter(Collider other)
		{
			// Each separate trigger entry adds one; only Reset clears the count.
			if (other.gameObject.CompareTag ("Beam")) {
				beamNbTurn++;
			}
		}

		public Vector3 GetPosition()
		{
			return transform.position;
		}

		public void Reset()
		{
			beamNbTurn = 0;
		}

		void AddPlayer()
		{
			// The local player gets a pseudo through DataManager.GetPseudo, with a random entry of
			// Utils.PSEUDOS passed in; an AI player uses the random entry directly.
			if(num == 0)
			{
				player = game.player;
				player.SetPseudo (DataManager.GetPseudo (Utils.PSEUDOS [UnityEngine.Random.Range (0, Utils.PSEUDOS.Length)]));
			}

			else 
			{
				player = GameObject.Instantiate (game.resourcesManager.Player, game.transform).GetComponent<Player>();
				player.game = game;
				player.gameObject.AddComponent<IA> ();
				player.GetComponent<IA> ().game = game;
				player.SetPseudo (Utils.PSEUDOS [UnityEngine.Random.Range (0, Utils.PSEUDOS.Length)]);
			}

			// Copies the slot's world position into the player's localPosition, links the player
			// back to this slot, then turns it to face the game object's position.
			player.transform.localPosition = GetPosition();
			player.playerSlot = this;

			player.transform.LookAt (game.transform, Vector3.up);
		}

		/// <summary>
		/// Flashes the first two materials of the first child Renderer white and tweens them back
		/// over 1 s, so that renderer needs at least two materials. It spawns the double-impact FX,
		/// plays the sound only for the local player and shakes with strength 0.6, against 0.1 in
		/// ToucheJump.
		/// </summary>
		public void ToucheDoubleJump () {
			
			Renderer ren = GetComponentInChildren<Renderer>();
			Color startColor1 = ren.materials[0].color;
			Color startColor2 = ren.materials[1].color;
			ren.materials[0].color = Color.white;
			ren.materials[1].color = Color.white;
			ren.materials[0].DOColor(startColor1, 1);
			ren.materials[1].DOColor(startColor2, 1);
			GameObject.Instantiate (game.resourcesManager.FXImpactDouble, transform);

			if(player.isThePlayer)
			{
				SoundManager.PlayEffect (SoundManager.e_Effects.LandingDoubleJump, transform);
			}

			transform.DOShakeScale (0.3f, 0.6f, 5, 90, true);
		}	

		public void ToucheJump () {

			GameObject.Instantiate (game.resourcesManager.FXImpact, transform);

			if(player.isThePlayer)
			{
				SoundManager.PlayEffect (SoundManager.e_Effects.LandingJump, transform);
			}

			transform.DOShakeScale (0.3f, 0.1f, 5, 90, true);
		}
	}


	/// <summary>
	/// Shared component on the menu, alert and confirm popup prefabs; the static Display methods
	/// instantiate a prefab and fill in its texts and buttons.
	/// </summary>
	public class PopUp : MonoBehaviour
	{	
		public Button buttonLeft;
		public Text buttonLeftText;
		public Button buttonRight;
		public Text buttonRightText;
		public Text mainText;
		public Text titleText;
		public GameObject content;
		public GameObject buttonGroups;

		/// <summary>
		/// Ratio of the screen width to Utils.WIDTH.
		/// </summary>
		public static float SCALE => Screen.width / Utils.WIDTH;

		/// <summary>
		/// Moves the given buttons into buttonGroups and sizes the content to fit them; only the
		/// left button is wired here, as the close button.
		/// </summary>
		public static void DisplayPopUpMenu (ResourcesManager resourcesManager, string title, Button[] buttons, bool scaleContent = true, Action callbackButtonClose = null, string labelButtonClose = "Close")
		{
			PopUp popup = Instantiate (resourcesManager.popUpMenu).GetComponent<PopUp> ();
			popup.titleText.text = title;

			float height = 460f;

			foreach (Button but in buttons) 
			{
				RectTransform r = but.GetComponent<RectTransform> ();
				r.SetParent (popup.buttonGroups.transform);
				height += r.sizeDelta.y;
			}

			// The content height grows with the buttons: a 460 base plus the height of each
			// button, plus 60 between each two.
			float offsetHeight = height + (60 * (buttons.Length - 1));

			// For example, two buttons 120 high give 460 + 240 + 60 = 760; with no buttons the
			// result is 460 - 60 = 400.
			if (scaleContent) 
			{
				RectTransform r2 = popup.content.GetComponent<RectTransform> ();
				Vector2 s = r2.sizeDelta;
				s.y = offsetHeight;
				r2.sizeDelta = s;
			}

			// The close callback runs before the popup is destroyed.
			popup.buttonLeft.onClick.AddListener (() => {
				if (callbackButtonClose != null) {
					callbackButtonClose ();
				}
				Destroy (popup.gameObject);
			});
			popup.buttonLeftText.text = labelButtonClose;

		} 

		/// <summary>
		/// One-button popup; the callback, if any, runs before the popup is destroyed.
		/// </summary>
		public static void DisplayPopUpAlert (ResourcesManager resourcesManager, string title, string mainText, Action callbackButtonOk = null, string labelButtonOk = "Ok", int mainTextFontSize = 60)
		{
			PopUp popup = Instantiate (resourcesManager.popUpAlert).GetComponent<PopUp> ();
			popup.titleText.text = title;
			popup.mainText.text = mainText;
			popup.mainText.fontSize = mainTextFontSize;

			popup.buttonLeft.onClick.AddListener (() => {
				if (callbackButtonOk != null) {
					callbackButtonOk ();
				}
				Destroy (popup.gameObject);
			});
			popup.buttonLeftText.text = labelButtonOk;
		}

		/// <summary>
		/// Left button is "No" and right is "Yes"; both callbacks are null-checked, and either
		/// click destroys the popup.
		/// </summary>
		public static void DisplayPopUpConfirm (ResourcesManager resourcesManager, string title, string mainText, Action callbackButtonYes, Action callbackButtonNo = null, string labelButtonLeft = "No", string labelButtonRight = "Yes", int mainTextFontSize = 60)
		{ 
			PopUp popup = Instantiate (resourcesManager.popUpConfirm).GetComponent<PopUp> ();
			popup.titleText.text = title;
			popup.mainText.text = mainText;
			popup.mainText.fontSize = mainTextFontSize;

			popup.buttonLeft.onClick.AddListener (() => {
				if (callbackButtonNo != null) {
					callbackButtonNo ();
				}
				Destroy (popup.gameObject);
			});
			popup.buttonRight.onClick.AddListener (() => {
				if (callbackButtonYes != null) {
					callbackButtonYes ();
				}
				Destroy (popup.gameObject);
			});

			popup.buttonLeftText.text = labelButtonLeft;
			popup.buttonRightText.text = labelButtonRight;

		}
	}

	/// <summary>
	/// Each buy button passes mapElement to the matching parkItemManager method with a callback
	/// that destroys the popup. The popup therefore closes only if the manager invokes that
	/// callback, and park and mapElement must be set before any click.
	/// </summary>
	public class PopupAddActivity : MonoBehaviour
	{
		public Button bClose;
		public Button bAddToboggan;
		public Button bAddTree;
		public Button bAddBench;
		public Button bAddSwing;
		public Button bAddTurnstile;
		public Button bAddSandbox;
		public Button bAddbadcule;
		public GameObject content;
		public Park park { get; set; }
		public ParkMapElement mapElement { get; set; }
		   
		void Awake()
		{
		}

		void Start()
		{
			RectTransform r = content.GetComponent<RectTransform>();
			r.localScale = Vector3.zero;
			// Pops the content in from zero to full size over 0.3 s with an elastic ease.
			r.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutElastic, 1f, 0.3f);

			bClose.onClick.AddListener(()=>
			{
				Destroy(gameObject);	
			});

			bAddToboggan.onClick.AddListener (() => {

				park.parkItemManager.BuyToboggan (mapElement, () => {
					Destroy (gameObject);
				});
			});

			bAddTree.onClick.AddListener (() => {

				park.parkItemManager.BuyTree(mapElement, () => {
					Destroy(gameObject);
				});
			});

			bAddSwing.onClick.AddListener (() => {

				park.parkItemManager.BuySwing (mapElement, () => {
					Destroy (gameObject);
				});
			});

			bAddTurnstile.onClick.AddListener (() => {

				park.parkItemManager.BuyTurnstile (mapElement, () => {
					Destroy (gameObject);
				});
			});

			bAddbadcule.onClick.AddListener (() => {

				park.parkItemManager.BuyBadcule (mapElement, () => {
					Destroy (gameObject);
				});
			});

			bAddBench.onClick.AddListener (() => {

				park.parkItemManager.BuyBench (mapElement, () => {
					Destroy (gameObject);
				});
			});

			bAddSandbox.onClick.AddListener (() => {

				park.parkItemManager.BuySandbox (mapElement, () => {
					Destroy (gameObject);
				});
			});
		}

		void CloseOnClic()
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// "Later" runs the registered callback and closes; "Go" opens the character list of the custom
	/// menu, switches the game status to MenuCustom and closes.
	/// </summary>
	public class PopupCharacters : MonoBehaviour
	{
		public Button bLater;
		public Button bGo;
		public GameObject content;
		public GameObject characters;
		public Game game { get; set; }

		Action callbackLater;

		void Awake()
		{
		}

		void Start()
		{
			RectTransform r = content.GetComponent<RectTransform>();
			r.localScale = Vector3.zero;
			r.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutElastic, 1f, 0.3f);

			bLater.onClick.AddListener(() =>
				{
					if(callbackLater != null)
						callbackLater();

					Destroy(gameObject);
				});

			bGo.onClick.AddListener(()=>
				{
					game.menuCustom.SelectCharactersList();
					game.status = Game.Status.MenuCustom;
					Destroy(gameObject);
				});

			UpdateIHM();
		}

		/// <summary>
		/// Holds a single callback; a later call replaces the earlier one.
		/// </summary>
		public void AddCallbackOnLater(Action callback)
		{
			callbackLater = callback;
		}

		/// <summary>
		/// Adds the icons in array order and plays the unlock sound once, when the animations have
		/// only been queued.
		/// </summary>
		public void AddCharacters(int[] characters)
		{
			for (int i = 0; i < characters.Length; i++) 
			{
				AddCharacter (characters [i], i);
			}

			SoundManager.PlayEffect (SoundManager.e_Effects.UnlockItem, transform);
		}

		/// <summary>
		/// num indexes charactersSprite, so it must be below its count, and game must already be
		/// set.
		/// </summary>
		public void AddCharacter(int num, int index)
		{
			GameObject newObj = new GameObject();
			newObj.name = "Character";
			// Adding an Image gives the object a RectTransform, which the GetComponent call below
			// relies on.
			Image i = newObj.AddComponent<Image>();
			i.sprite = game.resourcesManager.charactersSprite[num];
			i.SetNativeSize();
			RectTransform r = newObj.GetComponent<RectTransform>();
			r.SetParent(characters.transform);
			r.localScale = Vector3.zero;
			// Icons pop in one after another, 0.2 s apart: index 2 starts at 0.4 s and ends at
			// 0.75 s, then gets the unlock FX as a child.
			r.DOScale(Vector3.one, 0.35f).SetEase(Ease.OutBack).SetDelay(index*0.2f).OnComplete(()=>
				{
					GameObject.Instantiate(game.resourcesManager.FXUnlockItem, newObj.transform);
				});
		}

		void UpdateIHM()
		{
		}
	}

	public class PopupSetting : MonoBehaviour
	{
		public Game game;
		public Button buttonClose;
		public Button buttonRestorePurchase;
		public Button buttonDataPrivacy;
		public Button buttonSoundEffect;
		public Button buttonVibration;
		public GameObject content;

		/// <summary>
		/// In Start, only the close and sound-effect buttons get listeners; the sound button flips
		/// the mute flag on the audio manager's source.
		/// </summary>
		void Start()
		{
			buttonClose.onClick.AddListener(()=>
				{
					Destroy(gameObject);
				});

			buttonSoundEffect.onClick.AddListener(()=>
				{
					MasterAudioManager.Instance.m_audioSource.mute = !MasterAudioManager.Instance.m_audioSource.mute;
				});
		}
	}

	public class PopupUnlackableParkItem : MonoBehaviour
	{
		public Button bLater;
		public Button bGo;
		public GameObject content;
		public Image[] contents;
		public Image parkMapElement;
		public Game game { get; set; }

		void Start()
		{
			RectTransform r = content.GetComponent<RectTransform>();
			r.localScale = Vector3.zero;
			r.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutElastic, 1f, 0.3f);

			bLater.onClick.AddListener(()=>
				{
					Destroy(gameObject);
				});

			bGo.onClick.AddListener(()=>
				{
					game.GoPark();
					Destroy(gameObject);
				});
		}

		/// <summary>
		/// Each activity's enum value is used as an index into contents, so contents must follow
		/// the enum's order; a null array changes nothing.
		/// </summary>
		public void AddActivities(ParkMapElement.Activity[] activities)
		{
			if (activities == null) {
				return;
			}

			for (int i = 0; i < activities.Length; i++) 
			{
				contents [((int)activities [i])].gameObject.SetActive (true);
			}
		}

		public void AddParkMapElement(bool addParkMapElement)
		{
			parkMapElement.gameObject.SetActive (addParkMapElement);
		}
	}

	/// <summary>
	/// Awake loads each numbered asset family from Resources, starting at 1 and stopping at the
	/// first missing number, so a gap hides every later file. The lists are appended to, so entries
	/// set in the Inspector stay ahead of the loaded ones.
	/// </summary>
	public class ResourcesManager : MonoBehaviour
	{

		[Header ("GAME PREFAB")]
		public GameObject PlayerSlot;
		public GameObject Player;
		public GameObject PlayerName;
		public GameObject Beam;

		[Header ("PREFAB POPUPS")]
		public GameObject popupSetting;
		public GameObject diamond;
		public GameObject popUpConfirm;
		public GameObject popUpAlert;
		public GameObject popUpMenu;
		public GameObject popUpCharacters;
		public GameObject button;
		public GameObject popUpUnlockableItem;

		[Header ("FX PREFAB")]
		public GameObject FXWin; 		
		public GameObject FXImpact; 	
		public GameObject FXImpactDouble; 
		public GameObject FXFloatingText; 
		public GameObject FXUnlockItem; 	
		public GameObject FXFallInWater; 	

		[Header ("ANIMATOR CONTROLLER PREFAB")]
		public RuntimeAnimatorController animatorControllerGame;
		public RuntimeAnimatorController animatorControllerPark;



		[Header ("ELEMENT MENU CUSTOM PREFAB")]
		public GameObject MCTheme; 	
		public GameObject MCCharacter;

		[Header ("PARK PREFAB")]
		public GameObject Challenge;
		public GameObject ChallengeLine;
		public Sprite IcoSimpleJump;
		public Sprite IcoDoubleJump;
		public Sprite IcoSeconds;
		public Sprite IcoPoints;

		[Header ("PARK ADD ACTIVITY PREFAB")]
		public GameObject ParkCharacter; 
		public GameObject ParkMapElement; 
		public GameObject PopupAddActivity; 
		public GameObject Toboggan; 
		public GameObject Swing; 
		public GameObject Tree; 
		public GameObject TurnStile; 
		public GameObject Bench; 
		public GameObject Badcule; 
		public GameObject Sandbox; 
		public Sprite IcoBadcule; 
		public Sprite IcoBench; 
		public Sprite IcoSandbox; 
		public Sprite IcoSwing; 
		public Sprite IcoToboggan; 
		public Sprite IcoTree; 
		public Sprite IcoTurnstile;  

		[Header ("ACTIVITIES EDIT MENU")]
		public GameObject ActivityEditMenu; 
		public Sprite EditButtonSpriteOn; 
		public Sprite EditButtonSpriteOff; 

		public List<Sprite> skies = new List<Sprite> ();
		public List<GameObject> characters = new List<GameObject> ();
		public List<Sprite> charactersSprite = new List<Sprite> ();
		public List<GameObject> platforms = new List<GameObject> ();
		public List<GameObject> beams = new List<GameObject> ();

		void Awake()
		{
			int i = 1;
			while (true) {
				Sprite sky = Resources.Load<Sprite> ("Sprites/Skies/sky" + i);
				if (!sky) {
					break;
				}
				skies.Add (sky);
				i++;
			}
			i = 1;
			while (true) {
				GameObject charact = Resources.Load<GameObject> ("Characters/character" + i);
				Sprite charactSprite = Resources.Load<Sprite> ("Sprites/Characters/character" + i);
				// Stops when either the prefab or the sprite is missing, which keeps characters
				// and charactersSprite the same length and aligned by index.
				if (!charact || !charactSprite) {
					break;
				}
				characters.Add(charact);
				charactersSprite.Add(charactSprite);
				i++;
			}
			i = 1;
			while (true) {
				GameObject plat = Resources.Load<GameObject> ("Platforms/platform" + i);
				if (!plat) {
					break;
				}
				platforms.Add(plat);
				i++;
			}
			i = 1;
			while (true) {
				GameObject beam = Resources.Load<GameObject> ("Beams/beam" + i);
				if (!beam) {
					break;
				}
				beams.Add(beam);
				i++;
			}

			Debug.Log ("NB SKIES " + skies.Count);
			Debug.Log ("NB CHARACTERS " + characters.Count);
			Debug.Log ("NB PLATFORMS " + platforms.Count);
			Debug.Log ("NB BEAMS " + beams.Count);
		}

		/// <summary>
		/// A Utils.DEFAULT_PILLAR value other than -1 forces that index. Otherwise, for level n,
		/// div = n / 5, and when div &gt; 0 it becomes n % (div + 1), wrapped by the platform
		/// count. For example, level 3 gives 0, level 7 gives 7 % 2 = 1, level 12 gives 12 % 3 = 0,
		/// and level 23 gives 23 % 5 = 3. An empty platforms list makes the final modulo throw
		/// DivideByZeroException.
		/// </summary>
		public GameObject GetPlatform()
		{
			if (Utils.DEFAULT_PILLAR != -1) 
			{
				return platforms [Utils.DEFAULT_PILLAR];
			}

			int numPillar = DataManager.GetLevel ();

			int div = numPillar / 5;

			if(div > 0)
			{
				div = numPillar % (div + 1);
			}

			return platforms [div % platforms.Count];
		}

		/// <summary>
		/// Same scheme as GetPlatform with a step of 7: level 20 gives div 2, then 20 % 3 = 2,
		/// wrapped by the beam count.
		/// </summary>
		public GameObject GetBeam()
		{
			if (Utils.DEFAULT_BEAM != -1) 
			{
				return beams [Utils.DEFAULT_BEAM];
			}

			int numBeam = DataManager.GetLevel ();

			int div = numBeam / 7;

			if(div > 0)
			{
				div = numBeam % (div + 1);
			}

			return beams [div % beams.Count];
		}
	}

	/// <summary>
	/// Needs a Button on the same GameObject; each click plays the audio manager's button source.
	/// </summary>
	public class SoundButton : MonoBehaviour
	{
		void Start()
		{
			GetComponent<Button> ().onClick.AddListener (()=>
			{
				MasterAudioManager.Instance.ButtonSource.Play();
			});
		}
	}

	public class SoundManager : MonoBehaviour
	{
		public enum e_Effects
		{
			Jump,
			DoubleJump,
			Win,
			UnlockItem,
			ButtonClic,
			Diamond,
			Losing,
			PageChange,
			Faster,
			FallingPlayer,
			CountDown,
			ChalengeValidation,
			Plouff, 
			AccelerationBeam,
			Go,
			LandingJump, 
			LandingDoubleJump, 
			LosePlayer, 

		}
		public enum e_Musics
		{
			None,
			Menu,
			Game,
		}

		/// <summary>
		/// Minimum gap in seconds between two accepted requests for the same effect.
		/// </summary>
		private static float DELAY_EFFECT = 0.05f;
		public static int NUMBER_DOUBLEJUMP = 9;
		/// <summary>
		/// Built lazily by Init the first time a Play method gets past its checks.
		/// </summary>
		private static Dictionary<e_Effects,string> KEY_NAME = null;

		private static Dictionary<e_Effects,float> effectTimes = new Dictionary<e_Effects, float>();

		/// <summary>
		/// Creates a new dictionary before adding, so a repeated call rebuilds the table instead of
		/// throwing on duplicate keys.
		/// </summary>
		public static void Init()
		{
			KEY_NAME = new Dictionary<e_Effects, string> ();
			KEY_NAME.Add (e_Effects.Jump, "Jump"); 	
			KEY_NAME.Add (e_Effects.DoubleJump, "DoubleJump");

			KEY_NAME.Add (e_Effects.Win, "Winning");
			KEY_NAME.Add (e_Effects.UnlockItem, "UnlockItem");
			KEY_NAME.Add (e_Effects.ButtonClic, "ButtonClic");
			KEY_NAME.Add (e_Effects.Diamond, "Diamond");

			KEY_NAME.Add (e_Effects.Losing, "Losing");
			KEY_NAME.Add (e_Effects.PageChange, "PageChange");
			KEY_NAME.Add (e_Effects.Faster, "Faster");
			KEY_NAME.Add (e_Effects.FallingPlayer, "FallingPlayer");
			KEY_NAME.Add (e_Effects.CountDown, "CountDown");
			KEY_NAME.Add (e_Effects.ChalengeValidation, "ChalengeValidation");
			KEY_NAME.Add (e_Effects.Plouff, "Plouff");
			KEY_NAME.Add (e_Effects.AccelerationBeam, "AccelerationBeam");
			KEY_NAME.Add (e_Effects.Go, "Go");
			KEY_NAME.Add (e_Effects.LandingJump, "LandingJump");
			KEY_NAME.Add (e_Effects.LandingDoubleJump, "LandingDoubleJump");
			KEY_NAME.Add (e_Effects.LosePlayer, "LosePlayer");
		}

		/// <summary>
		/// The first request for an effect is accepted and stores now + 0.05. Later requests pass
		/// only once the stored time is strictly before Time.time. For example, with a request
		/// accepted at 1.00, one at 1.03 is refused and one at 1.06 is accepted and stores 1.11; a
		/// refusal does not extend the window.
		/// </summary>
		private static bool CanPlayEffect(e_Effects effect)
		{
			if (DataManager.GetSoundEffect () == false) {
				return false;
			}

			if (effectTimes.ContainsKey (effect) == false) {
				effectTimes.Add (effect, Time.time + DELAY_EFFECT);
				return true;
			}

			if (effectTimes [effect] < Time.time) {
				effectTimes [effect] = Time.time + DELAY_EFFECT;
				return true;
			}
			return false;
		}

		/// <summary>
		/// The throttle check comes first and records the time even though the setting is checked
		/// again after it.
		/// </summary>
		public static void PlayEffect(e_Effects effect, Transform originObject)
		{
			if (CanPlayEffect (effect) == false) {
				return;
			}
			if (DataManager.GetSoundEffect () == false) {
				return;
			}

			if (KEY_NAME == null) {
				Init ();
			}
		}

		/// <summary>
		/// Checks the effects setting and builds the name table without going through the
		/// per-effect throttle.
		/// </summary>
		public static void PlayDoubleJump(Transform originObject, int num)
		{
			if (DataManager.GetSoundEffect () == false) {
				return;
			}

			if(KEY_NAME == null)
			{
				Init ();
			}
		}

		/// <summary>
		/// Gated by the music setting rather than the effects setting.
		/// </summary>
		public static void PlayMusic (e_Musics music)
		{
			if (DataManager.GetSoundMusic() == false) {
				return;
			}

			if(KEY_NAME == null)
			{
				Init ();
			}
		}
	}

	public class Theme : MonoBehaviour
	{
		public Game game;
		public Button button;
		public Image iSky;
		public Text tLevels;
		public Image iLocked;
		public Image iSelected;
	}

	public class ThemeInfo
	{
		public int level;
	}

	/// <summary>
	/// infos[i].level is the level tied to sky index i; Start adds one MCTheme entry per loaded sky
	/// and sizes the scroll content for that count.
	/// </summary>
	public class Themes : MonoBehaviour
	{
		public GameObject contentScroll;
		public Game game;
		public static ThemeInfo[] infos = new ThemeInfo[]{ 
			new ThemeInfo(){level = 1}, 
			new ThemeInfo(){level = 2}, 
			new ThemeInfo(){level = 5}, 
			new ThemeInfo(){level = 10}, 
			new ThemeInfo(){level = 20}, 
			new ThemeInfo(){level = 30}, 
			new ThemeInfo(){level = 40}, 
			new ThemeInfo(){level = 50}, 
			new ThemeInfo(){level = 60}, 
			new ThemeInfo(){level = 80}, 
			new ThemeInfo(){level = 100}, 
			new ThemeInfo(){level = 120}, 
			new ThemeInfo(){level = 140}, 
			new ThemeInfo(){level = 160}, 
			new ThemeInfo(){level = 180}, 
			new ThemeInfo(){level = 200}, 
			new ThemeInfo(){level = 220}, 
			new ThemeInfo(){level = 240}, 
			new ThemeInfo(){level = 260}, 
			new ThemeInfo(){level = 280}, 
			new ThemeInfo(){level = 300}, 
			new ThemeInfo(){level = 320}, 
			new ThemeInfo(){level = 340}, 
			new ThemeInfo(){level = 360}, 
			new ThemeInfo(){level = 380}, 
			new ThemeInfo(){level = 400}, 

		};
		void Start()
		{
			int i = 0;
			foreach (Sprite sky in game.resourcesManager.skies) 
			{
				Theme theme = Instantiate (game.resourcesManager.MCTheme, contentScroll.transform).GetComponent<Theme>();
				theme.game = game;
				theme.iSky.sprite = sky;
				i++;
			}

			contentScroll.GetComponent<RectTransform> ().sizeDelta = MenuCustom.GetHeightContent (i);
		}


		/// <summary>
		/// A Utils.DEFAULT_BACKGROUND value other than -1 overrides everything. Otherwise the skies
		/// are walked in order: a level equal to a threshold returns that index at once, and every
		/// lower threshold counts as unlocked. For example, level 5 collects 0 and 1, then returns
		/// 2. With no stored theme (-1), a random unlocked index is returned, which needs at least
		/// one threshold below the level; a stored theme wins otherwise.
		/// </summary>
		public int GetNumTheme()
		{
			if (Utils.DEFAULT_BACKGROUND != -1) 
			{
				return Utils.DEFAULT_BACKGROUND;
			}

			List<int> unlocked = new List<int> ();

			int level = DataManager.GetLevel ();
			int i = 0;
			foreach (Sprite sky in game.resourcesManager.skies) 
			{
				// infos holds 26 entries, so a loaded sky beyond the 26th makes this index go out
				// of range.
				if (level == infos[i].level) {
					return i;
				}

				if (level > infos[i].level) {
					unlocked.Add (i);
				}
				i++;
			}

			if (DataManager.GetNumTheme() == -1) {
				return unlocked [UnityEngine.Random.Range (0, unlocked.Count)];
			} else {
				return DataManager.GetNumTheme ();
			}
		}

	}

}
