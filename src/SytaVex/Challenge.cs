/*
 * Button for one numbered challenge. A click stores its info and number in the challenge menu and
 * switches to Challenge mode. A repeating refresh keeps the lock and done marks current.
 */
using UnityEngine;
using UnityEngine.UI;


namespace SytaVex {
	
	public class Challenge: MonoBehaviour {
		
		public Game game { get; set; }

		// view
		public Button button;
		public Text tNum;
		public Image iDone;

		
		public int num { get; set; }
		public ChallengeInfo info;

		void Start() {
			button.onClick.AddListener(delegate {
				game.menuChallenge.info = info;
				game.menuChallenge.numChallenge = num;
				game.mode = Game.Mode.Challenge;
				game.status = Game.Status.WillChallenge;
			});
			tNum.text = "" + num;
			UpdateUI();
			InvokeRepeating("UpdateUI", MenuGame.UPDATE_UI_TIME, MenuGame.UPDATE_UI_TIME);
		}

		void UpdateUI() {
			button.interactable = IsUnlock();
			iDone.gameObject.SetActive(IsDone());
		}

		/// <summary>
		/// With progress 3, challenges 1–3 show done, 4 is playable and 5 is locked.
		/// </summary>
		bool IsUnlock() {
			// +1 --> will complete
			return (num-1) <= DataManager.GetNumChallenge();
		}
		bool IsDone() {
			return num <= DataManager.GetNumChallenge();
		}
	}
	
}
