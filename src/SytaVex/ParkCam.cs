/*
 * Moves the camera rig over the ground plane, either from pan gestures or by following the focused
 * character. It also eases the camera's local offset toward the current zoom level. Both kinds of
 * movement clamp the rig to the map through CheckLimit, and panning turns off focus so that
 * following stops.
 */
using UnityEngine;
using DigitalRubyShared;
using DG.Tweening;

namespace SytaVex
{

    public class ParkCam : MonoBehaviour
    {
        public static int ZOOM_LIMIT = 10;
        private static int ZOOM_DEFAULT = 14;
        private static float SPEED = 30f;
        private static float SCALE => Screen.width * Screen.height / 2;

        public Park park;
        public Camera cam;


        private void Start()
        {
            PanGestureRecognizer panGesture = new PanGestureRecognizer();
            panGesture.StateUpdated += delegate (GestureRecognizer gesture) {
                if (gesture.State == GestureRecognizerState.Executing) {
                    park.parkMenu.SetFocus(false);
                    // Screen deltas map inversely onto the XZ plane, scaled by 0.0075, so a 100
                    // pixel drag to the right moves the rig 0.75 units left.
                    transform.position += new Vector3(-gesture.DeltaX, 0, -gesture.DeltaY) * 0.0075f;
                    CheckLimit();
                }
            };

            FingersScript.Instance.AddGesture(panGesture);
            // The offset is (0, z, -z), a 45 degree view; zoom 4 gives z = 10.
            int z = ZOOM_DEFAULT - park.infos.zoom;
            cam.transform.localPosition = new Vector3(0f, z, -z);
        }

        void LateUpdate()
        {
            ParkCharacter target = park.characterController.characterFocus;
            if (target != null && park.parkMenu.IsFocus() && !target.stopFocus)
            {
                // Follows at 30 units per second, and only while focus is on and the character has
                // not paused following.
                transform.position = Vector3.MoveTowards(transform.position, target.transform.position, SPEED * Time.deltaTime);
                CheckLimit();
            }


            int z = ZOOM_DEFAULT - park.infos.zoom;
            cam.transform.localPosition =  Vector3.MoveTowards(cam.transform.localPosition, new Vector3(0f, z, -z), Time.deltaTime * SPEED);

        }

        private void CheckLimit()
        {
            // The limit is half the map's world extent, so the rig stays within a square centered
            // on the origin.
            float limit = (Utils.MAP_SIZE * ParkMapElement.SIZE) / 2;
            Vector3 position = transform.position;
            position.z = Mathf.Clamp(position.z, -limit, limit);
            position.x = Mathf.Clamp(position.x, -limit, limit);
            transform.position = position;
        }
    }
}
