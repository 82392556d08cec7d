/*
 * Selectable character tile in the customisation menu. Clicking the -1 tile or an unlocked tile
 * saves it as the chosen character and resets the player. A locked tile opens a confirmation popup
 * whose accept callback unlocks, selects and celebrates it. A repeating timer, starting at once,
 * keeps the selected marker in step with the saved choice.
 */
using UnityEngine;
using UnityEngine.UI;


namespace SytaVex {

	public class Character : MonoBehaviour {
		// model
		public int num { get; set; } = -1;

		public Game game;

		// view
		public Button button;
		public Image iCharacter;
		public Text tDiamonds;
		public Image iLocked;
		public Image iUnlocked;
		public Image iSelected;

		public CharacterInfo info { get; set; }

		void Start() {
			transform.localScale = MenuCustom.GetScale(false);
			// A tile without assigned info gets a price of 0.
			if (info == null) {
				info = new CharacterInfo();
			}
			GetComponent<RectTransform>().localPosition = MenuCustom.GetPosByNum(num);
			button.onClick.AddListener(delegate {
				if (num >= 0 && !IsUnlock()) {
					PopUp.DisplayPopUpConfirm(game.resourcesManager, "Unlock", "Unlock this character for " + info.diamonds + " diamonds ?", () => {
						DataManager.UnlockNumCharacter(num);
						DataManager.SetNumCharacter(num);
						SoundManager.PlayEffect(SoundManager.e_Effects.UnlockItem, transform);
						PlayParticle();
						game.player.Reset(true);
					}, null, "No", "Unlock", 60);
				}
				if (num == -1 || IsUnlock()) {
					DataManager.SetNumCharacter(num);
					SoundManager.PlayDoubleJump(transform, num);
					game.player.Reset(true);
				}
				UpdateUI();
			});
			if (num >= 0) {
				tDiamonds.text = info.diamonds.ToString() + " Diams";
			}
			InvokeRepeating("UpdateUI", 0f, MenuGame.UPDATE_UI_TIME);
		}

		public bool IsUnlock() {
			return DataManager.IsUnlockNumCharacter(num);
		}

		void UpdateUI() {
			iSelected.gameObject.SetActive(DataManager.GetNumCharacter() == num);
		}

		void PlayParticle() {
			// The unlock effect is destroyed after 3 seconds.
			Destroy(Object.Instantiate(game.resourcesManager.FXUnlockItem, transform), 3f);
		}
	}
}
