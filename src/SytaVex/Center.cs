/*
 * Runs the central play area. It builds player slots and beams as its children and drives rounds
 * in which every beam turns by the same growing angle. It also flashes the beams shortly before
 * each round ends. Reset must run before WillPlay, which counts down, sets Playing and starts the
 * first round. Each beam's finished rotation calls EndRound, which starts the next round; EndGame
 * and ReviveStart stop the beams. The circle rises during diamond statuses and sinks otherwise.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace SytaVex {
	public class Center: MonoBehaviour {
		public static int NB_PLAYERS = 5;
		public static float AREA_RADIUS = 3.5f;
		public static float DEGREE = 360;
		public static float DEGREE_ROUND_COEF = 9f/8f;
		public static float ROUND_TIME_DEFAULT = 4f;
		public static float IN_CIRCLE = 0.01f;
		public static float OUT_CIRCLE = -5;

		public Game game;

		public GameObject pillar;
		public GameObject circle;
		
		public float speed { get; private set; }
		public int round { get; set; }

		private bool roundComplete;

		public Color defaultColor { get; set; }

		void Awake() {
			Vector3 circlePos = circle.transform.position;
			circlePos.y = OUT_CIRCLE;
			circle.transform.position = circlePos;
		}

		void Update() {
			// 10 units per second; the early returns stop once the circle is at its target height.
			float speed = Time.deltaTime * 10;
			Vector3 circlePos = circle.transform.position;
			Vector3 to;
			if (game.status == Game.Status.WillDiamonds || game.status == Game.Status.Diamonds) {
				if (circle.transform.position.y >= IN_CIRCLE)
					return;
				to = Vector3.up * IN_CIRCLE;
				circle.transform.position = Vector3.MoveTowards(circlePos, to, speed);
			} else {
				if (circle.transform.position.y <= OUT_CIRCLE)
					return;
				to = Vector3.up * OUT_CIRCLE;
				circle.transform.position = Vector3.MoveTowards(circlePos, to, speed);
			}
		}


		void AddSlot(int num) {
			PlayerSlot slot = Object.Instantiate(game.resourcesManager.PlayerSlot, this.transform).GetComponent<PlayerSlot>();
			slot.num = num;
			// Slots sit 72 degrees apart starting at 180: slot 0 lands at x≈0, z=-3.5, and slot 1
			// at 252 degrees.
			slot.angle = 180 + (360 / Center.NB_PLAYERS) * num;
			slot.SetGame(game);
			Vector3 slotPos = Vector3.zero;
			slotPos.x = Mathf.Sin(Mathf.Deg2Rad * slot.angle) * AREA_RADIUS;
			slotPos.z = Mathf.Cos(Mathf.Deg2Rad * slot.angle) * AREA_RADIUS;
			slot.transform.position = slotPos;
		}


		/// <summary>
		/// Children are detached before Destroy because destruction waits until the end of the
		/// frame; otherwise AddBeams and GetBeams, called right after, would still find them.
		/// </summary>
		void Clean() {
			foreach (PlayerSlot slot in GetComponentsInChildren<PlayerSlot>()) {
				slot.transform.parent = null;
				Destroy(slot.gameObject);
			}
			foreach (IA ia in GetComponentsInChildren<IA>()) {
				ia.transform.parent = null;
				Destroy(ia.gameObject);
			}
			foreach (Beam beam in GetBeams()) {
				beam.transform.parent = null;
				Destroy(beam.gameObject);
			}
		}

		public void Reset() {
			Clean();
			AddBeams();
			if (game.mode == Game.Mode.Standard) {
				for (int i = 0; i < NB_PLAYERS; i++) {
					AddSlot(i);
				}
			} else {
				AddSlot(0);
			}
			this.speed = 1;
			this.roundComplete = true;
			this.round = 1;
		}

		public void WillPlay() {
			game.menuGame.CoolDown(3, () => {
				game.status = Game.Status.Playing;
				SoundManager.PlayEffect(SoundManager.e_Effects.Go, this.transform);
				game.menuGame.DisplayText("开始");
				StartRound();
			});
		}

		void AddBeams() {
			int level = DataManager.GetLevel();
			// Integer Random.Range excludes its upper bound. Level 200+ gives 2–5 beams, 100+
			// gives 2–4, 50+ gives 2–3, 5+ gives 2, and lower levels give 1.
			int nbBeams = 1;
			if(game.mode == Game.Mode.Standard) {
				if(level >= 200) {
					nbBeams = Random.Range(2,6);
				} else if (level >= 100) {
					nbBeams = Random.Range(2,5);

				} else if (level >= 50) {
					nbBeams = Random.Range(2,4);
				} else if(level >= 5) {
					nbBeams = 2;
				}
			} else  {
				nbBeams = game.menuChallenge.info.nbBeams;
			}
			for (int i = 0; i < nbBeams; i++) {
				Object.Instantiate(game.resourcesManager.Beam, this.pillar.transform).GetComponent<Beam>().SetGame(this.game);
			}
		}

		public Beam[] GetBeams() {
			return GetComponentsInChildren<Beam>();
		}

		public PlayerSlot[] GetPlayerSlot() {
			return GetComponentsInChildren<PlayerSlot>();
		}
		
		/// <summary>
		/// Round 1 gives 360. Round 3 gives 455.625, trimmed to 432, so beams always stop on a
		/// multiple of 72.
		/// </summary>
		public float GetDegree() {
			float degree = Center.DEGREE;
			for (int i = 1; i < round; i++) {
				degree *= Center.DEGREE_ROUND_COEF;
			}
			return degree - (degree % Beam.STOPPING_ANGLE);
		}

		public void StartRound() {
			Beam[] beams = GetBeams();
			float nbDegree = GetDegree();
			foreach (Beam beam in beams) {
				beam.StartRound(nbDegree);
			}
			// Cleared only after the beams start, so completions fired by their DOKill(true) hit
			// EndRound's guard.
			this.roundComplete = false;
			// Three flashes of 1/6 s take 0.5 s and end with the 4 s round.
			Utils.DelayCallback(Center.ROUND_TIME_DEFAULT - 0.5f, this, () => {
				this.Shake(3, 1f/ 6f);
			});
		}

		public void EndRound(bool displayFaster = true) {
			// Every beam's tween calls this; only the first call per round passes.
			if (this.roundComplete) {
				return;
			}
			this.roundComplete = true;
			// During Revive the round count and speed-up feedback are skipped.
			if (game.status != Game.Status.Revive) {
				this.round++;
				game.menuGame.DisplayText("加速");
				SoundManager.PlayEffect(SoundManager.e_Effects.AccelerationBeam, this.transform);
			}
			game.backGroundEffect.DisplayBackGroundColor(BackGroundEffect.FASTER_COLOR);
			StartRound();
		}

		public void EndGame() {
			this.roundComplete = true;
			foreach (Beam beam in GetBeams()) {
				beam.transform.DOKill();
			}
		}

		public void SetColorPillar(Color color) {
			Renderer pillarRenderer = pillar.GetComponentInChildren<Renderer>();
			pillarRenderer.materials[1].color = color;
		}

		public void SetColorBeams(Color color, bool isDefaultColor = false) {
			if (isDefaultColor) {
				this.defaultColor = color;
			}
			bool change = false;
			foreach (Beam beam in GetBeams()) {
				// A non-default color reaches only beams with willChange set; the pillar changes
				// only if one did.
				if (beam.willChange || isDefaultColor) {
					change = true;
					Renderer beamRenderer = beam.beam.GetComponentInChildren<Renderer>();
					beamRenderer.materials[0].color = color;
				}
			}
			if (!isDefaultColor && !change)
				return;
			Renderer pillarRenderer = pillar.GetComponentInChildren<Renderer>();
			pillarRenderer.materials[0].color = color;
		}

		public void Shake(int nb, float speed = 0) {
			if (game.status != Game.Status.Playing) {
				return;
			}
			SetColorBeams(Color.red);
			// Each flash is half red and half default. Status is rechecked at each step, and nb
			// counts down to 0.
			Utils.DelayCallback(speed / 2f, this, () => {
				SetColorBeams(defaultColor, true);
				if (game.status != Game.Status.Playing) {
					return;
				}
				Utils.DelayCallback(speed / 2f, this, () => {
					if (game.status != Game.Status.Playing) {
						return;
					}
					if (--nb <= 0) {
						return;
					}
					Shake(nb, speed);
				});
			});
		}

		public void ReviveStart() {
			EndGame();

			foreach(Beam beam in GetBeams()) {
				// Detached so the AddBeams call below does not count the shrinking beams.
				beam.transform.parent = null;
				beam.transform.DOScale(0, 0.5f).OnComplete(() => {
					Object.Destroy(beam.gameObject);
				});
			}
			AddBeams();
			game.background.Reset(false);
		}

	}

	
}
