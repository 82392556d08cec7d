/*
 * Recolors the scene from the current sky sprite. Column 0 of its texture holds one color per row:
 * water at row 0, slot bottom and top at rows 1 and 2, pillar at row 3 and beams at row 4. Reset
 * can first swap the sprite for the selected theme. It then pushes these colors onto the water,
 * the player slots, the center circle, the pillar and the beams through Center.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SytaVex {

	public class Background : MonoBehaviour {
		private static int COLOR_WATER_Y = 0;
		private static int COLOR_SLOTBOTTOM_Y = 1;
		private static int COLOR_SLOTTOP_Y = 2;
		private static int COLOR_PILLAR_Y = 3;
		private static int COLOR_BEAM_Y = 4;

		public Game game;

		public Image image;


		public static Color GetColorWater(Sprite sprite) {
			return sprite.texture.GetPixel(0, COLOR_WATER_Y);
		}

		// Start is called before the first frame update
		void Start() {
			UpdatePos();
		}

		void UpdatePos() {
			// Example: 1080×1920 gives a ratio of 0.5625 and a diff of about 0.1004, so y ≈ 100.
			// Screens narrower than 0.4620536 clamp to 0.
			float ratio = (float)Screen.width / Screen.height;
			float diff = ratio - 0.4620536f;

			RectTransform rect = GetComponent<RectTransform>();
			Vector3 pos = rect.anchoredPosition;
			pos.y = Mathf.Max(0, 1000f * diff);
			rect.anchoredPosition = pos;
		}

		Color GetColorY(int y) {
			return image.sprite.texture.GetPixel(0, y);
		}

		void ResetWater() {
			game.water.GetComponent<Renderer>().material.color = GetColorWater(image.sprite);
		}


		void ResetSlots() {
			PlayerSlot[] slots = game.center.GetPlayerSlot();
			foreach (PlayerSlot slot in slots) {
				Renderer renderer = slot.GetComponentInChildren<Renderer>();
				renderer.materials[0].color = GetColorY(COLOR_SLOTBOTTOM_Y);
				renderer.materials[1].color = GetColorY(COLOR_SLOTTOP_Y);
			}

			{
				Renderer renderer = game.center.circle.GetComponentInChildren<Renderer>();
				// The circle's material slots are in the opposite order to a player slot's, so
				// indices 1 and 0 are swapped here.
				renderer.materials[1].color = GetColorY(COLOR_SLOTBOTTOM_Y);
				renderer.materials[0].color = GetColorY(COLOR_SLOTTOP_Y);
			}
		}

		void ResetBeams() {
			game.center.SetColorPillar(GetColorY(COLOR_PILLAR_Y));
			// true marks this as the default color, so every beam and the pillar are recolored and
			// Center keeps it for restoring after Shake.
			game.center.SetColorBeams(GetColorY(COLOR_BEAM_Y), true);
		}

		public void Reset(bool changeImage) {
			if (changeImage) {
				image.sprite = game.resourcesManager.skies[game.menuCustom.themes.GetNumTheme()];
			}
			ResetWater();
			ResetSlots();
			ResetBeams();
		}
	}
}
