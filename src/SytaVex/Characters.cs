/*
 * Builds the character list and chooses characters. Start creates one tile per character sprite
 * and sizes the scroll content for that count. GetNumCharacter returns the saved choice or a
 * random unlocked one. The static pickers draw from weighted lists in which cheaper characters
 * appear more often. Each list is built on its first call and then kept.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SytaVex {

	public class Characters : MonoBehaviour {
		/// <summary>
		/// Weighted index lists, null until first use; an index appears once per unit of weight.
		/// </summary>
		private static List<int> CHARACTERS_CHANCE = null;
		private static List<int> CHARACTERS_UNLOCK_CHANCE = null;

		public static CharacterInfo[] infos = new CharacterInfo[] {
			new CharacterInfo{diamonds=0,num=0},
			new CharacterInfo{diamonds=100,num=1},
			new CharacterInfo{diamonds=200,num=2},
			new CharacterInfo{diamonds=150,num=3},
			new CharacterInfo{diamonds=300,num=4},
			new CharacterInfo{diamonds=500,num=5},
			new CharacterInfo{diamonds=300,num=6},
			new CharacterInfo{diamonds=150,num=7},
			new CharacterInfo{diamonds=250,num=8},
			new CharacterInfo{diamonds=50,num=9},
			new CharacterInfo{diamonds=250,num=10},
			new CharacterInfo{diamonds=100,num=11},
			new CharacterInfo{diamonds=50,num=12},
			new CharacterInfo{diamonds=1000,num=16},
			new CharacterInfo{diamonds=150,num=14},
			new CharacterInfo{diamonds=250,num=15},
			new CharacterInfo{diamonds=500,num=13},
			new CharacterInfo{diamonds=400,num=17},
			new CharacterInfo{diamonds=50,num=18},
			new CharacterInfo{diamonds=100,num=19},
			new CharacterInfo{diamonds=200,num=20},
			new CharacterInfo{diamonds=1000,num=21},
			new CharacterInfo{diamonds=1000,num=22},
			new CharacterInfo{diamonds=400,num=23},
			new CharacterInfo{diamonds=350,num=24},
			new CharacterInfo{diamonds=200,num=25},
			new CharacterInfo{diamonds=125,num=26},
			new CharacterInfo{diamonds=300,num=27},
			new CharacterInfo{diamonds=350,num=28},
			new CharacterInfo{diamonds=550,num=30},
			new CharacterInfo{diamonds=450,num=29}
		};
		

		public GameObject contentScroll;

		public Game game;

		void Start() {
			int i = 0;
			foreach (Sprite sprite in this.game.resourcesManager.charactersSprite) {
				Character character = Object.Instantiate(game.resourcesManager.MCCharacter, this.contentScroll.transform).GetComponent<Character>();
				character.game = game;
				character.iCharacter.sprite = sprite;
				// The tile number is the loop index, not infos[i].num. infos needs an entry for
				// every sprite, or indexing throws.
				character.info = infos[i];
				character.num = i;
				i++;
			}
			this.contentScroll.GetComponent<RectTransform>().sizeDelta = MenuCustom.GetHeightContent(i);
		}

		public int GetNumCharacter() {
			if (DataManager.GetNumCharacter() != -1) {
				return DataManager.GetNumCharacter();
			}
			// With no saved choice (-1), picks uniformly among unlocked indices. At least one must
			// be unlocked, since an empty list makes list[0] throw.
			List<int> list = new List<int>();
			int i = 0;
			foreach (Sprite sprite in this.game.resourcesManager.charactersSprite) {
				if (DataManager.IsUnlockNumCharacter(i)) {
					list.Add(i);
				}
				i++;
			}
			return list[Random.Range(0, list.Count)];
		}

		public static int GetRandomCharactersIndex() {
			// A value other than -1 forces every pick to that index.
			if (Utils.DEFAULT_IA_CHARACTER != -1) {
				return Utils.DEFAULT_IA_CHARACTER;
			}
			if (CHARACTERS_CHANCE == null) {
				CHARACTERS_CHANCE = new List<int>();
				for (int i = 0; i < Characters.infos.Length; i++) {
					// Weight is (1050 − price) / 50 with integer division: price 0 gives 21
					// entries, 125 gives 18 and 1000 gives 1.
					int chance = (1050 - Characters.infos[i].diamonds) / 50;
					for (int l = 0; l < chance; l++) {
						CHARACTERS_CHANCE.Add(i);
					}
				}
			}
			return CHARACTERS_CHANCE[Random.Range(0, CHARACTERS_CHANCE.Count)];
		}

		public static int GetRandomUnlockCharactersIndex() {
			if (Utils.DEFAULT_IA_CHARACTER != -1) {
				return Utils.DEFAULT_IA_CHARACTER;
			}
			// Unlock state is read only when the list is first built; later unlocks are not added.
			if (CHARACTERS_UNLOCK_CHANCE == null) {
				CHARACTERS_UNLOCK_CHANCE = new List<int>();
				for (int i = 0; i < Characters.infos.Length; i++) {
					if (DataManager.IsUnlockNumCharacter(i)) {
						int chance = (1050 - Characters.infos[i].diamonds) / 50;
						for (int l = 0; l < chance; l++) {
							CHARACTERS_UNLOCK_CHANCE.Add(i);
						}
					}
				}
			}
			return CHARACTERS_UNLOCK_CHANCE[Random.Range(0, CHARACTERS_UNLOCK_CHANCE.Count)];
		}
	}
}
