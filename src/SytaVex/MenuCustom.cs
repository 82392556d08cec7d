/*
 * Runs the customization screen, which switches between a characters list and a themes list.
 * _index holds the selected tab. UpdateUI disables that tab's button and lets AppearList slide the
 * matching list in while the screen is shown, sliding the others out. The static helpers scale
 * grid positions and content size by how the screen ratio compares with 9:16, and Menu also uses
 * GetScale. Display sets _isShow before calling UpdateUI so the selected list enters, and Hide
 * clears it so both lists leave.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace SytaVex
{
    public class MenuCustom : MonoBehaviour
    {
        public static float CELL_WIDTH = 300f;
        public static float CELL_HEIGHT = 380f;
        public static float CELL_SPACE = 14f;
        public static int CELL_NB_BY_LINE = 4;

        /// <summary>
        /// Tab indices compared with _index; Hide passes -1 to AppearList, which matches neither.
        /// </summary>
        static int NUM_CHARACTERS = 0;
        static int NUM_THEMES = 1;

        public Game game;
        public Button bBack;
        public Button bCharacters;
        public Button bThemes;
        public Characters characters;
        public Themes themes;
        int _index = 0;
        bool _isShow = false;

        public static Vector3 GetScale(bool max1 = false)
        {
            // Ratio of the screen's aspect to 9:16: 1080x1920 gives 1, a narrower 1080x2340 about
            // 0.82, and a wider 1536x2048 about 1.33, cut to 1 when max1 is true.
            var scale = (float)Screen.width / Screen.height / 0.5625f;
            if (max1 == true && scale > 1)
                scale = 1;
            return Vector3.one * scale;
        }

        public static Vector3 GetPosByNum(int num)
        {
            int x = num % CELL_NB_BY_LINE;
            int y = num / CELL_NB_BY_LINE;

            // Same row-major grid as the challenge list, with the whole offset multiplied by the
            // uncapped scale.
            return new Vector3((CELL_WIDTH + CELL_SPACE) * x, -(CELL_HEIGHT + CELL_SPACE) * y, 0) * GetScale().x;
        }

        public static Vector2 GetHeightContent(int num)
        {
            // Integer division gives num / 4 rounded down plus one, so 8 cells reserve 3 rows: 380
            // * 3 + 14 * 2 = 1168 before scaling.
            float height = (num + CELL_NB_BY_LINE) / CELL_NB_BY_LINE;
            return new Vector2(Utils.WIDTH, CELL_HEIGHT * height + CELL_SPACE * (height - 1)) * GetScale().x;
        }

        void Awake()
        {
            bBack.onClick.AddListener(delegate {
                // Diamonds are reloaded from DataManager before returning to the main menu, so the
                // menu shows the stored count.
                game.nbDiamonds = DataManager.GetDiamonds();
                game.status = Game.Status.Menu;
            });
            bCharacters.onClick.AddListener(delegate {
                _index = NUM_CHARACTERS;
                UpdateUI();
            });
            bThemes.onClick.AddListener(delegate {
                _index = NUM_THEMES;
                UpdateUI();
            });
            // _isShow is still false here, so both lists start by sliding off to the left.
            UpdateUI();
        }

        void AppearList(GameObject g, int index)
        {
            var rT = g.GetComponent<RectTransform>();
            rT.DOKill();
            // While the screen is shown, only the selected list slides in from the right. Hide
            // passes -1, so both lists then slide out.
            if (_index == index && _isShow == true) {
                Vector3 v = rT.anchoredPosition;
                v.x = Utils.WIDTH * GetScale().x;
                rT.anchoredPosition = v;
                rT.DOAnchorPosX(0, Menu.ANIMATION_TIME);
            } else {
                Vector3 v = rT.anchoredPosition;
                v.x = 0;
                rT.anchoredPosition = v;
                rT.DOAnchorPosX(-Utils.WIDTH * GetScale().x, Menu.ANIMATION_TIME);
            }
        }


        public void UpdateUI()
        {
            // The selected tab's button is disabled so it cannot be picked again.
            bCharacters.interactable = !(_index == NUM_CHARACTERS);
            bThemes.interactable = !(_index == NUM_THEMES);

            AppearList(characters.gameObject, NUM_CHARACTERS);
            AppearList(themes.gameObject, NUM_THEMES);
        }

        public void SelectCharactersList()
        {
            _index = NUM_CHARACTERS;
            UpdateUI();
        }

        public void Hide(bool animation = true)
        {
            if (_isShow == false)
                return;
            _isShow = false;
            KillAll();
            
            if (animation) {
                // The characters button's shrink deactivates the screen once it ends.
                bCharacters.transform.DOScale(0, Menu.ANIMATION_TIME_HIDE).SetEase(Menu.ANIMATION_EFFECT_HIDE).OnComplete(() => {
                gameObject.SetActive(false);
                });
                bThemes.transform.DOScale(0, Menu.ANIMATION_TIME_HIDE).SetEase(Menu.ANIMATION_EFFECT_HIDE);
                bBack.transform.DOScale(0, Menu.ANIMATION_TIME_HIDE).SetEase(Menu.ANIMATION_EFFECT_HIDE);

                AppearList(characters.gameObject, -1);
                AppearList(themes.gameObject, -1);
            } else {
                // Without animation the screen turns off at once and the lists keep their
                // positions.
                gameObject.SetActive(false);
            }
        }

        public void Display()
        {
            if (_isShow == true)
                return;
            _isShow = true;

            KillAll();
            ScaleAll(Vector3.zero);
            gameObject.SetActive(true);

            // Tab buttons grow to the capped screen scale, and the back button grows to 1 after
            // half of ANIMATION_TIME.
            bCharacters.transform.DOScale(GetScale(true).x, Menu.ANIMATION_TIME).SetEase(Menu.ANIMATION_EFFECT);
            bThemes.transform.DOScale(GetScale(true).x, Menu.ANIMATION_TIME).SetEase(Menu.ANIMATION_EFFECT);
            bBack.transform.DOScale(1, Menu.ANIMATION_TIME).SetDelay(Menu.ANIMATION_TIME / 2f).SetEase(Menu.ANIMATION_EFFECT);

            UpdateUI();

            SoundManager.PlayEffect(SoundManager.e_Effects.PageChange, transform);
        }

        void ScaleAll(Vector3 scale)
        {
            bBack.transform.localScale = scale;
            bThemes.transform.localScale = scale;
            bCharacters.transform.localScale = scale;
        }

        void KillAll()
        {
            bBack.transform.DOKill(false);
            bThemes.transform.DOKill(false);
            bCharacters.transform.DOKill(false);
            // The list slides are tweens on these same transforms, so they are stopped here too.
            themes.transform.DOKill(false);
            characters.transform.DOKill(false);
        }
    }
}
