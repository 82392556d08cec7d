/*
 * Builds and shows the grid of all challenges. Awake fills infos with a fixed list in a set order:
 * single goals, then every pair, then every triple, first with 2 beams and then with 3. Start runs
 * after Awake and turns each entry into a Challenge cell, numbered from 1 in list order. It places
 * each cell on a four-column grid and sizes the scroll content to fit. Display and Hide pop the
 * back button and slide the list across the screen, and _isShow makes repeated calls do nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace SytaVex
{
    public class MenuChallenges : MonoBehaviour
    {
        /// <summary>
        /// Grid cell size and gap in UI units; four cells of 202 with three gaps of 62 make the 994
        /// width used by GetHeightContent.
        /// </summary>
        public static float CELL_WIDTH = 202f;
        public static float CELL_HEIGHT = 202f;
        public static float CELL_SPACE = 62f;
        public static int CELL_NB_BY_LINE = 4;

        public Game game;
        public Button bBack;
        public GameObject contentScroll;
        public List<ChallengeInfo> infos = new List<ChallengeInfo>();

        bool _isShow = false;


        /// <summary>
        /// Adds four challenges, one per goal type; goals left out of each initializer keep
        /// ChallengeInfo's defaults.
        /// </summary>
        void AddChallenges1(int nbBeams, int nbJump, int nbDoubleJumps, int nbPoints, int nbSeconds)
        {
            infos.Add(new ChallengeInfo() { nbBeams = nbBeams, nbJump = nbJump });
            infos.Add(new ChallengeInfo() { nbBeams = nbBeams, nbDoubleJumps = nbDoubleJumps });
            infos.Add(new ChallengeInfo() { nbBeams = nbBeams, nbPoints = nbPoints });
            infos.Add(new ChallengeInfo() { nbBeams = nbBeams, nbSeconds = nbSeconds });
        }

        /// <summary>
        /// Adds the six challenges that combine two of the four goal types.
        /// </summary>
        void AddChallenges2(int nbBeams, int nbJump, int nbDoubleJumps, int nbPoints, int nbSeconds)
        {
            infos.Add(new ChallengeInfo() { nbBeams = nbBeams, nbJump = nbJump, nbDoubleJumps = nbDoubleJumps });
            infos.Add(new ChallengeInfo() { nbBeams = nbBeams, nbJump = nbJump, nbPoints = nbPoints });
            infos.Add(new ChallengeInfo() { nbBeams = nbBeams, nbJump = nbJump, nbSeconds = nbSeconds });
            infos.Add(new ChallengeInfo() { nbBeams = nbBeams, nbDoubleJumps = nbDoubleJumps, nbPoints = nbPoints });
            infos.Add(new ChallengeInfo() { nbBeams = nbBeams, nbDoubleJumps = nbDoubleJumps, nbSeconds = nbSeconds });
            infos.Add(new ChallengeInfo() { nbBeams = nbBeams, nbPoints = nbPoints, nbSeconds = nbSeconds });
        }

        /// <summary>
        /// Adds the four challenges that combine three of the four goal types.
        /// </summary>
        void AddChallenges3(int nbBeams, int nbJump, int nbDoubleJumps, int nbPoints, int nbSeconds)
        {
            infos.Add(new ChallengeInfo() { nbBeams = nbBeams, nbJump = nbJump, nbDoubleJumps = nbDoubleJumps, nbPoints = nbPoints });
            infos.Add(new ChallengeInfo() { nbBeams = nbBeams, nbJump = nbJump, nbDoubleJumps = nbDoubleJumps, nbSeconds = nbSeconds });
            infos.Add(new ChallengeInfo() { nbBeams = nbBeams, nbJump = nbJump, nbPoints = nbPoints, nbSeconds = nbSeconds });
            infos.Add(new ChallengeInfo() { nbBeams = nbBeams, nbDoubleJumps = nbDoubleJumps, nbPoints = nbPoints, nbSeconds = nbSeconds });
        }

        void Awake()
        {
            // The order here sets each challenge's number, so inserting an entry renumbers every
            // later one. Each pair of calls adds 4 + 6 = 10 entries.
            AddChallenges1(2, 10, 10, 10, 20);
            AddChallenges2(2, 10, 10, 10, 20);

            AddChallenges1(2, 20, 20, 15, 30);
            AddChallenges2(2, 20, 20, 15, 30);

            AddChallenges1(3, 10, 10, 10, 20);
            AddChallenges2(3, 10, 10, 10, 20);

            AddChallenges1(3, 20, 20, 15, 30);
            AddChallenges2(3, 20, 20, 15, 30);

            // Each AddChallenges3 call adds 4 entries; with the 40 above, these 32 calls bring the
            // list to 168.
            AddChallenges3(2, 10, 10, 10, 20);
            AddChallenges3(2, 20, 10, 10, 20);
            AddChallenges3(2, 10, 20, 10, 20);
            AddChallenges3(2, 10, 10, 15, 20);
            AddChallenges3(2, 10, 10, 10, 30);
            AddChallenges3(2, 20, 20, 10, 20);
            AddChallenges3(2, 20, 10, 15, 20);
            AddChallenges3(2, 20, 10, 10, 30);
            AddChallenges3(2, 10, 10, 15, 30);
            AddChallenges3(2, 10, 20, 10, 30);
            AddChallenges3(2, 10, 20, 15, 20);
            AddChallenges3(2, 20, 20, 15, 20);
            AddChallenges3(2, 20, 20, 10, 30);
            AddChallenges3(2, 20, 10, 15, 30);
            AddChallenges3(2, 10, 20, 15, 30);
            AddChallenges3(2, 20, 20, 15, 30);

            AddChallenges3(3, 10, 10, 10, 20);
            AddChallenges3(3, 20, 10, 10, 20);
            AddChallenges3(3, 10, 20, 10, 20);
            AddChallenges3(3, 10, 10, 15, 20);
            AddChallenges3(3, 10, 10, 10, 30);
            AddChallenges3(3, 20, 20, 10, 20);
            AddChallenges3(3, 20, 10, 15, 20);
            AddChallenges3(3, 20, 10, 10, 30);
            AddChallenges3(3, 10, 10, 15, 30);
            AddChallenges3(3, 10, 20, 10, 30);
            AddChallenges3(3, 10, 20, 15, 20);
            AddChallenges3(3, 20, 20, 15, 20);
            AddChallenges3(3, 20, 20, 10, 30);
            AddChallenges3(3, 20, 10, 15, 30);
            AddChallenges3(3, 10, 20, 15, 30);
            AddChallenges3(3, 20, 20, 15, 30);
        }

        void Start()
        {
            bBack.onClick.AddListener(delegate {
                game.status = Game.Status.Menu;
            });

            int i = 0;
            foreach (var info in infos) {
                Challenge challenge = Instantiate(game.resourcesManager.Challenge, contentScroll.transform).GetComponent<Challenge>();
                challenge.game = game;
                challenge.info = info;
                // Numbers start at 1, while grid positions start at 0.
                challenge.num = i + 1;
                challenge.GetComponent<RectTransform>().anchoredPosition = GetPosByNum(i);
                i++;
            }
            // Here i equals infos.Count, so the content is sized for every cell created.
            contentScroll.GetComponent<RectTransform>().sizeDelta = GetHeightContent(i);
        }

        Vector3 GetPosByNum(int num)
        {
            // Row-major layout: num 5 gives column 1, row 1, placed at (264, -264).
            int x = num % CELL_NB_BY_LINE;
            int y = num / CELL_NB_BY_LINE;

            return new Vector3((CELL_WIDTH + CELL_SPACE) * x, -(CELL_HEIGHT + CELL_SPACE) * y, 0);
        }

        Vector2 GetHeightContent(int num)
        {
            // Integer division rounds the row count up before it becomes a float: 168 cells give
            // (168 + 3) / 4 = 42 rows and a height of 202 * 42 + 62 * 41 = 11026.
            float height = (num + CELL_NB_BY_LINE - 1) / CELL_NB_BY_LINE;
            return new Vector2(994, CELL_HEIGHT * height + CELL_SPACE * (height - 1));
        }

        void AppearList(GameObject g, bool display)
        {
            var rT = g.GetComponent<RectTransform>();
            // Any running slide is killed so a quick show after a hide starts cleanly from the set
            // position.
            rT.DOKill();
            if (display) {
                Vector3 v = rT.anchoredPosition;
                // Showing starts one screen width to the right and slides to 0; hiding starts at 0
                // and slides one width to the left.
                v.x = Utils.WIDTH;
                rT.anchoredPosition = v;
                rT.DOAnchorPosX(0, Menu.ANIMATION_TIME);
                
            } else {
                Vector3 v = rT.anchoredPosition;
                v.x = 0;
                rT.anchoredPosition = v;
                rT.DOAnchorPosX(-Utils.WIDTH, Menu.ANIMATION_TIME_HIDE);
            }
        }

        public void Hide()
        {
            if (_isShow == false)
                return;
            _isShow = false;
            KillAll();
            // The back button's shrink ends at the same 0.3 s as the list slide, and its
            // completion deactivates the screen.
            bBack.transform.DOScale(0, Menu.ANIMATION_TIME_HIDE).SetEase(Menu.ANIMATION_EFFECT_HIDE).OnComplete(() => {
                gameObject.SetActive(false);
            });

            AppearList(contentScroll.gameObject, false);
        }

        public void Display()
        {
            if (_isShow == true)
                return;
            _isShow = true;

            KillAll();
            ScaleAll(Vector3.zero);
            gameObject.SetActive(true);

            // The back button waits half of ANIMATION_TIME so the list slide leads.
            bBack.transform.DOScale(1, Menu.ANIMATION_TIME).SetDelay(Menu.ANIMATION_TIME / 2f).SetEase(Menu.ANIMATION_EFFECT);

            AppearList(contentScroll.gameObject, true);

            SoundManager.PlayEffect(SoundManager.e_Effects.PageChange, transform);
        }

        void ScaleAll(Vector3 scale)
        {
            bBack.transform.localScale = scale;
        }

        void KillAll()
        {
            bBack.transform.DOKill(false);
        }
    }
}
