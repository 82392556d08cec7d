/*
 * Serializable game settings with defaults. They cover revive and park switches, the ad interval,
 * prices, reward sizes, an IAJson block, and the price and unlock level or challenge for each park
 * activity.
 */
namespace SytaVex {

	[System.Serializable]
	public class ConfigJson {
		public bool revive = true;
		public bool park = true;
		public float revive_delay_display_skip;

		/// <summary>
		/// Revive is offered when the flag is set or lives remain, so lives allow it even with the
		/// flag off.
		/// </summary>
		public bool IsConfigRevive() {
			return this.revive || DataManager.GetLifes() > 0;
		}


		public float interstitial_interval = 30;
		public int map_element_nb_levels_can_buy = 10;
		public int map_element_price = 100;
		public int character_price = 20;
		public int nb_players_by_map_element = 3;

		//ser show pub on clic on character with not requiered unlock with diamonds
		public bool show_pub_on_clic_character_with_diamonds = true;

		/// <summary>
		/// ButtonMoreDiamonds grants diamonds_by_reward plus one step for each earlier press.
		/// </summary>
		public int diamonds_by_reward = 50;
		public int diamonds_by_reward_step = 50;

		public IAJson ia = new IAJson();
		// activity cost
		public ActivityJson tree = new ActivityJson { price = 50, min_level = 5 };
		public ActivityJson toboggan = new ActivityJson { price = 100, min_level = 20 };
		public ActivityJson swing = new ActivityJson { price = 200, min_level = 50 };
		public ActivityJson turnstile = new ActivityJson { price = 150, min_challenge = 10 };
		public ActivityJson sandbox = new ActivityJson { price = 80, min_challenge = 50 };
		public ActivityJson badcule = new ActivityJson { price = 150, min_challenge = 120 };
		public ActivityJson bench = new ActivityJson { price = 150, min_level = 75 };
	}


}
