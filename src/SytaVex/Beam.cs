/*
 * One rotating beam on the center pillar. Start turns it by a random multiple of 72 degrees (360
 * over five players) and picks a random direction and change flag. Each StartRound may flip the
 * direction, then rotates linearly by the round's degrees for Center.ROUND_TIME_DEFAULT and
 * reports to Center.EndRound. On losing, winning or diamonds statuses the beam shrinks and
 * destroys itself. SetGame must be called right after instantiation, since Update reads game.
 */
using UnityEngine;
using DG.Tweening;

namespace SytaVex {

	public class Beam: MonoBehaviour {
		public static float STOPPING_ANGLE = 360f / Center.NB_PLAYERS;
		public static float START_TIME = 0.5f;


		public Game game { get; set; }

		public GameObject beam { get; set; }

		public TrailRenderer trail;

		public bool left { get; set; } = true;
		public bool willChange { get; set; } = true;

		private bool _shrinking;
		

		private void Start() {
			this.willChange = Random.Range(0, 2) == 0;
			transform.Rotate(Vector3.up, STOPPING_ANGLE * Random.Range(0, Center.NB_PLAYERS));
			SetLeft(Random.Range(0, 2) == 0);
		}


		public void SetGame(Game game) {
			this.game = game;
			this.beam = Object.Instantiate(this.game.resourcesManager.GetBeam(), transform);
		}

		/// <summary>
		/// The yaw is rounded and brought into 0–359. At 144 and 216 (two and three stops of 72)
		/// the direction is forced left and right, whatever was asked.
		/// </summary>
		void SetLeft(bool left) {
			this.left = left;
			float angle = (Mathf.Round(transform.eulerAngles.y) + 360) % 360;
			if (angle == 144) {
				this.left = true;
			} else if (angle == 216) {
				this.left = false;
			}
		}

		/// <summary>
		/// Takes the target angle of the coming rotation, e.g. -72 becomes 288. A beam ending on
		/// 144 going left, or on 216 going right, keeps its direction next round.
		/// </summary>
		void SetWillChange(bool willChange, float angle) {
			angle = (angle+360) % 360;
			angle = Mathf.Round(angle);
			if ((angle == 144 && left) || (angle == 216 && !left)) {
				this.willChange = false;
			} else {
				this.willChange = willChange;
			}
		}

		void Update() {
			// The shrink starts once, on the first frame in these states, and runs to its end.
			if (!_shrinking && (game.status == Game.Status.Losing || game.status == Game.Status.WillDiamonds || game.status == Game.Status.Winning)) {
				_shrinking = true;
				transform.DOKill();
				transform.DOScale(0.1f, 0.3f).OnComplete(() => {
					Destroy(gameObject);
				});
			}
		}

		public void StartRound(float nbDegree) {
			// Completing any running rotation snaps the beam to its previous target before the new
			// one is added to its yaw.
			transform.DOKill(true);
			if (willChange) {
				SetLeft(!left);
			}
			if (left) {
				nbDegree = -nbDegree;
			}
			// The target is absolute: yaw 72 going left by 360 gives -288.
			nbDegree += transform.eulerAngles.y;
			SetWillChange(Random.Range(0, 2) == 0, nbDegree);
			// FastBeyond360 keeps the whole turns instead of taking the shortest path.
			transform.DORotate(Vector3.up * nbDegree, Center.ROUND_TIME_DEFAULT, RotateMode.FastBeyond360).SetEase(Ease.Linear).OnComplete(() => {
				game.center.EndRound();
			});
		}
	}
	
}
