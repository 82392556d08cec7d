/*
 * One goal row in a challenge: a target nb of jumps, double jumps, points or seconds, plus the
 * progress value toward it. Display sets the target and clears progress. Increase adds progress
 * from outside, while seconds accrue on their own during play. Each frame the row shows what
 * remains, and a check once nothing does.
 */
using UnityEngine;
using UnityEngine.UI;


namespace SytaVex {
	
	public class ChallengeLine: MonoBehaviour {
		public enum Mode {
			Jump,
			DoubleJump,
			Points,
			Seconds,
		}

		public Game game { get; set; }

		// vue
		public Image tIco;
		public Image tCheck;
		public Text tCounter;
		public Text tLabel;

		// modele
		public Mode mode { get; set; }
		public float nb { get; set; }
		public float value;

		void Start() {
			if(this.mode == Mode.Jump) {
				tLabel.text = "次跳跃";
				this.tIco.sprite = game.resourcesManager.IcoSimpleJump;
			} else if (this.mode == Mode.DoubleJump) {
				tLabel.text = "次二连跳";
				this.tIco.sprite = game.resourcesManager.IcoDoubleJump;
			} else if (this.mode == Mode.Points) {
				tLabel.text = "分";
				this.tIco.sprite = game.resourcesManager.IcoPoints;
			} else if (this.mode == Mode.Seconds) {
				tLabel.text = "秒";
				this.tIco.sprite = game.resourcesManager.IcoSeconds;
			}
		}

		void Update() {
			if(game.status == Game.Status.Playing) {
				if(this.mode == Mode.Seconds && game.status == Game.Status.Playing) {
					this.value += Time.deltaTime;
				}
			}
			
			UpdateIHM();
		}

		void UpdateIHM() {
			// Remaining is clamped at 0 and rounded up: a target of 5 with 3.4 done shows 2.
			this.tCounter.text = "" + (int)Mathf.Ceil(GetVal());
			
			this.tCheck.gameObject.SetActive(GetVal() == 0);
		}

		public float GetVal() {
			return Mathf.Max(0, nb - value);
		}

		public void Increase(int nb) {
			bool oldComplete = GetVal() == 0;
			
			// Once complete, further progress and its floating text are ignored.
			if (oldComplete) {
				return;
			}

			this.value += nb;

			// this.nb is the target; the parameter nb shadows it inside this method.
			if (this.nb != 0) {
				if(this.mode == Mode.Jump) {
					game.player.DisplayFloatingText("Jump", true);
				} else if(this.mode == Mode.DoubleJump) {
					game.player.DisplayFloatingText("Double\nJump", true);
				} else if (this.mode == Mode.Points) {
					game.player.DisplayFloatingText("\n+" + nb, false);
				}
			}


			// The sound plays only on the call that reaches completion.
			if (!oldComplete && GetVal() == 0) {
				SoundManager.PlayEffect(SoundManager.e_Effects.ChalengeValidation, transform);
			}
		}

		public void Hide() {
			this.value = 0;
			// A zero target makes GetVal return 0, so the row counts as complete until Display
			// sets a new one.
			this.nb = 0;
			gameObject.SetActive(false);
		}

		public void Display(int counter) {
			gameObject.SetActive(true);
			this.value = 0;
			this.nb = counter;
		}
	}

}
