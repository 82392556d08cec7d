/*
 * Serializable cell data: grid position, placed activity and its rotation.
 */
using System;

namespace SytaVex {

	[Serializable]
	public class ParkMapElementJson {

		public int x;

		public int z;

		public ParkMapElement.Activity hasActivity;

		public float rotationActivity;

	}
}
