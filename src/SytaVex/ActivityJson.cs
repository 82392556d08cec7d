/*
 * Serializable price and minimum level or challenge for one activity.
 */
namespace SytaVex {

	[System.Serializable]
	public class ActivityJson {
		public int price;
		public int min_level;
		public int min_challenge;
	}

}
