/*
 * Serializable park data: map cells, character count and zoom.
 */
using System;

namespace SytaVex {
	[Serializable]
	public class ParkJson{

		public ParkMapElementJson[] map;

		public int nbCharacters;

		public int zoom;

	}


}
