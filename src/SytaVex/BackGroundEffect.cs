/*
 * Shows a tint image in a given color after stopping any DOTween animation on it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace SytaVex {

	public class BackGroundEffect : MonoBehaviour {
		public static Color FASTER_COLOR = new Color(0, 246f/255f, 1);
		public static Color DIE_COLOR = new Color(255f/255f, 0, 0);

		public Image bkgColor;
	
		public void DisplayBackGroundColor(Color color) {
			// Alpha is forced to 0 whatever color is passed.
			color.a = 0;
			bkgColor.DOKill();
			bkgColor.gameObject.SetActive(true);
			bkgColor.color = color;
		}
	}
}
