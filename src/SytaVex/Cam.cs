/*
 * Moves the camera and back canvas between menu and play. Start records the camera's scene
 * position as the play position and moves the camera to the menu spot. During menu statuses, the
 * back canvas is pulled to half its starting plane distance. In any other status, the camera
 * returns to the play position and the canvas to full distance, both at 15 units per second.
 */
using UnityEngine;


namespace SytaVex {
	public class Cam:MonoBehaviour {
		private static Vector3 POSITION_MENU_ADS = new Vector3(0.9f, 4, -10);
		private static Vector3 POSITION_MENU = new Vector3(0, 4, -10);
		private static float SPEED = 15;

		public Game game;

		public Camera cam;

		public Vector3 _posStart;
		public float _distanceStart;
		public float _distanceEnd;

		void Start() {
			this._posStart = this.cam.transform.position;
			this.cam.transform.position = POSITION_MENU;
			_distanceStart = game.canvasBack.planeDistance;
			_distanceEnd = _distanceStart / 2;
		}

		void Update() {
			Transform camTransform = this.cam.transform;
			float step = Time.deltaTime * SPEED;
			// In menu statuses the camera itself is not moved.
			if (this.game.status == Game.Status.Menu || this.game.status == Game.Status.MenuChallenges || this.game.status == Game.Status.MenuCustom) {
				game.canvasBack.planeDistance = Mathf.MoveTowards(game.canvasBack.planeDistance, _distanceEnd, step);
			} else {
				camTransform.position = Vector3.MoveTowards(camTransform.position, _posStart, step);
				game.canvasBack.planeDistance = Mathf.MoveTowards(game.canvasBack.planeDistance, _distanceStart, step);
			}
		}
	}
		
}
