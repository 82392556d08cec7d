namespace SytaVex {
	
	public class CharacterInfo {
		public int diamonds;
		public int num;
	}
	
}
