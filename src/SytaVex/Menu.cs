/*
 * Runs the main menu screen. Awake wires each button to a change of game.status or mode, to the
 * park, or to a settings popup, and it starts two endless attention loops on the alert icon and
 * the no-ads button. Start then polls UpdateUI so the alert shows only while characters can be
 * unlocked. Display and Hide share the _isShow flag, so a repeated call does nothing, and both
 * first kill running button tweens so a show and a hide never fight over the same scale. Hide
 * deactivates the object only when the play button's shrink tween ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace SytaVex
{
    public class Menu : MonoBehaviour
    {
        /// <summary>
        /// Show and hide timings in seconds and their eases, also read by the other menu screens so
        /// every screen animates alike.
        /// </summary>
        public static float ANIMATION_TIME = 0.75f;
        public static float ANIMATION_TIME_HIDE = 0.30f;
        public static Ease ANIMATION_EFFECT = Ease.OutBack;
        public static Ease ANIMATION_EFFECT_HIDE = Ease.Linear;
        /// <summary>
        /// Seconds between the UpdateUI polls started in Start.
        /// </summary>
        public static float UPDATE_UI_MENU_TIME = 0.1f;

        /// <summary>
        /// Reference screen width in pixels; for example, a screen 621 pixels wide gives SCALE 0.5.
        /// </summary>
        public static float WIDTH = 1242;
        /// <summary>
        /// Read from the screen at each use, since the engine refuses screen reads while it loads
        /// the scene.
        /// </summary>
        public static float SCALE => Screen.width / WIDTH;

        public Game game;
        public Button bSetting;
        public Button bCustom;
        public Button bPlay;
        public Button bChallenges;
        public Button bNoAds;
        public Button bPark;
        public GameObject buttons;
        public Image iAlert;
        public NameInputField nameInputField;

        bool _isShow = false;

        void Awake()
        {
            bSetting.onClick.AddListener(delegate {
                // A new popup is created from the prefab on each click and given the game
                // reference.
                GameObject g = Instantiate(game.resourcesManager.popupSetting);
                g.GetComponent<PopupSetting>().game = game;
            });
            bCustom.onClick.AddListener(delegate {
                game.status = Game.Status.MenuCustom;
            });
            bPlay.onClick.AddListener(delegate {
                var config = DataManager.GetConfig();
                if (config.revive != false) {
                    game.mode = Game.Mode.Standard;
                    game.status = Game.Status.WillPlaying;
                    return;
                    
                } else {
                    game.mode = Game.Mode.Standard;
                    game.status = Game.Status.WillPlaying;
                    return;
                }
            });
            bChallenges.onClick.AddListener(delegate {
                game.status = Game.Status.MenuChallenges;
            });
            bPark.onClick.AddListener(delegate {
                game.GoPark();
            });
            // GetScale(true) shrinks the button group on screens narrower than 9:16 and keeps it
            // at 1 on wider ones; for example, 1080x2340 gives about 0.82.
            buttons.GetComponent<RectTransform>().localScale = MenuCustom.GetScale(true);

            IAlertAnimationStart();
            AnimNoAdsStart();
        }

        void Start()
        {
            UpdateUI();
            // InvokeRepeating finds UpdateUI by its name string, so renaming the method stops the
            // polling without a compile error.
            InvokeRepeating("UpdateUI", UPDATE_UI_MENU_TIME, UPDATE_UI_MENU_TIME);
        }

        void AnimNoAdsStart()
        {
            // The start scale is read anew on each cycle, and DOScale with one float sets all
            // three axes from scale.x. A 1.0 button therefore pulses to 1.1 and back, 1 second
            // each way, and then the method calls itself again.
            var rt = bNoAds.GetComponent<RectTransform>();
            var scale = rt.localScale;
            rt.DOScale(scale.x * 1.1f, 1f).SetEase(Ease.Linear).OnComplete(() => {
                rt.DOScale(scale.x, 1f).SetEase(Ease.Linear).OnComplete(() => {
                    AnimNoAdsStart();
                });
            });
        }

        void UpdateUI()
        {
            iAlert.gameObject.SetActive(game.GetNumCharactersUnlockable().Length != 0);
        }

        void IAlertAnimationStart()
        {
            // Tweens on the icon are cleared first so cycles never stack shakes. Both shakes wait
            // 0.5 s and run 2 s, and the end of the scale shake starts the next cycle, so cycles
            // begin about 2.5 s apart.
            iAlert.transform.DOKill(true);
            iAlert.transform.DOShakeRotation(2.0f, 35.0f, 10, 90, true).SetDelay(0.5f);
            iAlert.transform.DOShakeScale(2.0f, 0.2f, 3, 90, true).SetDelay(0.5f).OnComplete(() => {
                IAlertAnimationStart();
            });
        }

        public void Hide()
        {
            if (_isShow == false)
                return;
            _isShow = false;
            KillAll();
            // Only the play button's tween deactivates the menu; the other tweens share its 0.3 s
            // length, so they all end together.
            bPlay.transform.DOScale(0, ANIMATION_TIME_HIDE).SetEase(ANIMATION_EFFECT_HIDE).OnComplete(() => {
                gameObject.SetActive(false);
            });
            bCustom.transform.DOScale(0, ANIMATION_TIME_HIDE).SetEase(ANIMATION_EFFECT_HIDE);
            bChallenges.transform.DOScale(0, ANIMATION_TIME_HIDE).SetEase(ANIMATION_EFFECT_HIDE);
            bSetting.transform.DOScale(0, ANIMATION_TIME_HIDE).SetEase(ANIMATION_EFFECT_HIDE);
        }

        public void Display()
        {
            if (_isShow == true)
                return;
            _isShow = true;
            KillAll();
            // Buttons are set to zero before activation so they grow from nothing instead of
            // flashing at full size.
            ScaleAll(Vector3.zero);
            gameObject.SetActive(true);
            bPlay.transform.DOScale(1, ANIMATION_TIME).SetEase(ANIMATION_EFFECT);
            // The other buttons start half of ANIMATION_TIME later, 0.375 s with the defaults, so
            // the play button appears first.
            bCustom.transform.DOScale(1, ANIMATION_TIME).SetDelay(ANIMATION_TIME / 2f).SetEase(ANIMATION_EFFECT);
            bChallenges.transform.DOScale(1, ANIMATION_TIME).SetDelay(ANIMATION_TIME / 2f).SetEase(ANIMATION_EFFECT);
            bSetting.transform.DOScale(1, ANIMATION_TIME).SetDelay(ANIMATION_TIME / 2f).SetEase(ANIMATION_EFFECT);
            SoundManager.PlayEffect(SoundManager.e_Effects.PageChange, transform);
        }

        void ScaleAll(Vector3 scale)
        {
            bPlay.transform.localScale = scale;
            bCustom.transform.localScale = scale;
            bChallenges.transform.localScale = scale;
            bSetting.transform.localScale = scale;
        }

        /// <summary>
        /// Passing false stops tweens where they are instead of jumping them to their end values.
        /// </summary>
        void KillAll()
        {
            bPlay.transform.DOKill(false);
            bCustom.transform.DOKill(false);
            bChallenges.transform.DOKill(false);
            bSetting.transform.DOKill(false);
        }
    }
}
