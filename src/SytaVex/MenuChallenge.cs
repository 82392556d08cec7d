/*
 * Drives the goal panel of a single challenge run. Awake builds one ChallengeLine per goal type
 * under layout. Reset shows only the goals that info asks for and sizes the panel to them, and the
 * game reports progress through Jump, DoubleJump and Points. Each frame, Update moves the panel
 * according to game.status. While the game is playing, Update ends the run once every line reaches
 * zero, choosing between a diamond reward and a plain win.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SytaVex
{
    public class MenuChallenge : MonoBehaviour
    {
        public Game game;
        public GameObject challenges;
        public RectTransform rtChallenges;
        public GameObject layout;
        public Button bStart;
        public ChallengeLine jump { get; set; }
        public ChallengeLine doubleJump { get; set; }
        public ChallengeLine points { get; set; }
        public ChallengeLine seconds { get; set; }
        public ChallengeInfo info { get; set; }
        /// <summary>
        /// Number of the selected challenge; Update compares it with the number saved by
        /// DataManager to choose the end status.
        /// </summary>
        public int numChallenge { get; set; } = 0;

        public void Awake()
        {
            jump = Create(ChallengeLine.Mode.Jump);
            doubleJump = Create(ChallengeLine.Mode.DoubleJump);
            points = Create(ChallengeLine.Mode.Points);
            seconds = Create(ChallengeLine.Mode.Seconds);
            bStart.onClick.AddListener(delegate {
                game.status = Game.Status.WillPlaying;
            });
        }

        public void Reset()
        {
            // Without a selected challenge there is nothing to lay out, so the lines keep their
            // current state.
            if (info == null) return;

            int i = 0;

            // All lines are hidden first so goals from a previously shown challenge do not stay on
            // screen.
            jump.Hide();
            doubleJump.Hide();
            points.Hide();
            seconds.Hide();

            if (info.nbJump > 0) {
                jump.Display(info.nbJump);
                i++;
            }
            if (info.nbDoubleJumps > 0) {
                doubleJump.Display(info.nbDoubleJumps);
                i++;
            }
            if (info.nbPoints > 0) {
                points.Display(info.nbPoints);
                i++;
            }
            if (info.nbSeconds > 0) {
                seconds.Display(info.nbSeconds);
            }
            // Only the height changes; the width set in the layout is kept.
            challenges.GetComponent<RectTransform>().sizeDelta = new Vector2(challenges.GetComponent<RectTransform>().sizeDelta.x, GetHeight());
        }

        float GetHeight()
        {
           // GetComponentsInChildren skips inactive objects by default, so only active lines
           // count; with two lines the height is 220 + 2 * 180 = 580.
           return 220 + GetComponentsInChildren<ChallengeLine>().Length * 180; 
        }

        Vector3 GetEndPos()
        {
            // Target position for the panel while playing: with a height of 580 this gives (2208 -
            // 290 - 140) / 2 = 889 units up.
            return Vector3.up * (2208 - GetHeight() / 2 - 140) / 2f;
        }

        public void Update()
        {
            bStart.gameObject.SetActive(game.status == Game.Status.WillChallenge);
            if (game.status == Game.Status.WillPlaying || game.status == Game.Status.Playing || game.status == Game.Status.WillDiamonds || game.status == Game.Status.Diamonds)
            {
                // The panel moves at most twice the screen height per second and shrinks toward
                // half size at 2 per second, so it slides to the top during play.
                rtChallenges.anchoredPosition = Vector3.MoveTowards(rtChallenges.anchoredPosition, GetEndPos(), Time.deltaTime * Screen.height * 2);
                rtChallenges.localScale = Vector3.MoveTowards(rtChallenges.localScale, Vector3.one / 2, Time.deltaTime * 2);
            } else if (game.status == Game.Status.Losing) {
                rtChallenges.anchoredPosition = Vector3.MoveTowards(rtChallenges.anchoredPosition, Vector3.zero, Time.deltaTime * Screen.height * 2);
                rtChallenges.localScale = Vector3.MoveTowards(rtChallenges.localScale, Vector3.one, Time.deltaTime * 2);
            } else {
                // Outside play and losing, the panel snaps back to the center at full size with no
                // animation.
                rtChallenges.anchoredPosition = Vector3.zero;
                rtChallenges.localScale = Vector3.one;
            }

            // The check runs only while Playing, so a finished run changes status once. A saved
            // number below numChallenge leads to WillDiamonds, otherwise to Winning.
            if (game.status == Game.Status.Playing && IsWinning()) {
                if (DataManager.GetNumChallenge() < numChallenge) {
                    game.status = Game.Status.WillDiamonds;
                } else {
                    game.status = Game.Status.Winning;
                }
            }
        }

        public bool IsWinning()
        {
            // A line counts as done when its value is zero or less, and every line, shown or not,
            // must meet this for a win.
            return (jump.GetVal() <= 0 && doubleJump.GetVal() <= 0 && points.GetVal() <= 0 && seconds.GetVal() <= 0);
        }

        public void Jump()
        {
            jump.Increase(1);
        }

        public void DoubleJump()
        {
            doubleJump.Increase(1);
        }

        public void Points(int nb)
        {
            points.Increase(nb);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Display()
        {
            gameObject.SetActive(true);
        }

        ChallengeLine Create(ChallengeLine.Mode mode)
        {
            // The prefab copy is parented to layout, then given game and mode before anything
            // reads them.
            var line = Instantiate(game.resourcesManager.ChallengeLine, layout.transform);
            var finalLine = line.GetComponent<ChallengeLine>();
            finalLine.game = game;
            finalLine.mode = mode;
            return finalLine;
        }
    }
}
