namespace SytaVex {

	/// <summary>
	/// Goals for one challenge; a goal of 0 counts as met at once.
	/// </summary>
	public class ChallengeInfo {
		public int nbBeams;
		public int nbJump;
		public int nbDoubleJumps;
		public int nbPoints;
		public int nbSeconds;
	}

}
