/*
 * Edit menu for one park activity: it keeps facing the main camera, and its button rotates the
 * bound activity 45 degrees per click. SetParkActivity must run first; it binds the activity and
 * the canvas camera, then hides the menu.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SytaVex {

	public class ActivityEditMenu : MonoBehaviour {
		

		public Button bRotation;

		private static float ROTATION_DEGREE = 45;

		private ParkActivity parkActivity;

	
		public Canvas canvas;


		/// <summary>
		/// Runs after the camera has moved this frame, copying only its pitch and yaw with roll
		/// held at zero.
		/// </summary>
		private void LateUpdate() {
			Vector3 euler;
			euler.z = 0;
			euler.x = Camera.main.transform.eulerAngles.x;
			euler.y = Camera.main.transform.eulerAngles.y;
			transform.eulerAngles = euler;
		}


		public void SetParkActivity(ParkActivity newParkActivity) {
			this.parkActivity = newParkActivity;
			this.canvas.worldCamera = parkActivity.park.cam.cam;
			bRotation.onClick.AddListener(() => {
				parkActivity.Rotate(ROTATION_DEGREE);
			});
			Hide();
		}

		public void Display() {
			gameObject.SetActive(true);
		}

		public void Hide() {
			// Stops any Invoke still scheduled on this component before deactivating.
			CancelInvoke();
			gameObject.SetActive(false);
		}


	}
}
