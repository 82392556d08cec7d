/*
 * Button granting diamonds from a reward that grows with each press: diamonds_by_reward plus
 * rewardedVideoStep × diamonds_by_reward_step, giving 50, 100, 150… with the defaults. A repeating
 * timer keeps the label current.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SytaVex {
	
	public class ButtonMoreDiamonds: MonoBehaviour {
		public Button button;
		public Text text;

		public int rewardedVideoStep;
		
		void Awake() {
			button.onClick.AddListener(() => {
				// The reward is given before the step grows, so each later press offers
				// diamond_by_reward_step more.
				AddDiamonds(GetNbDiamondsForRewardedVideo());
				rewardedVideoStep++;
			});
		}

		/// <summary>
		/// Adds one diamond per call and reschedules itself 0.01 s later until nb calls have run.
		/// Sound errors are swallowed so counting goes on.
		/// </summary>
		void AddDiamonds(int nb) {
			DataManager.AddDiamonds(1);
			try {
				SoundManager.PlayEffect(SoundManager.e_Effects.Diamond, transform);
			} catch {
			}
			if (nb <= 1) {
				return;
			}
			Utils.DelayCallback(0.01f, this, () => {
				AddDiamonds(nb - 1);
			});
		}

		void Start() {
			UpdateIHM();
			InvokeRepeating("UpdateIHM", MenuGame.UPDATE_UI_TIME, MenuGame.UPDATE_UI_TIME);
		}

		void UpdateIHM() {
			text.text = "+" + GetNbDiamondsForRewardedVideo();
		}

		public int GetNbDiamondsForRewardedVideo() {
			return DataManager.GetConfig().diamonds_by_reward + rewardedVideoStep * DataManager.GetConfig().diamonds_by_reward_step;
		}
	}

}
