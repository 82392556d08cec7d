/*
 * Turns each tap into one action. A hit on one of four layers focuses a character, buys a map
 * element, opens the add-activity popup or sends the focused character to an activity; otherwise
 * the focused character walks to the tapped point. Taps over UI are ignored. The focused character
 * is shared state that ParkCam reads for following and ParkCharacter reads for its selection
 * marker.
 */
using UnityEngine;
using DigitalRubyShared;

namespace SytaVex {

    public class ParkCharacterController : MonoBehaviour {

        #region public

        public ParkCharacter characterFocus { get; set; }
        public Park park;

        #endregion

        #region methodes

        void Update () {
            UpdateTouchPlayer();
        }

        private void UpdateTouchPlayer () {
            Vector3? position = Utils.GetInputTap();

            // exit for null position
            if (position == null)
                return;

            Vector3 screenPoint = position.Value;
            // z is the depth for ScreenToWorldPoint: it gives a point 10 units in front of the
            // camera that sets the ray direction.
            screenPoint.z = 10.0f;
            // exit if touch on UI Elements or on a target
            if (Utils.IsInputOverUI() || RayCastTarget(screenPoint))
                return;
            PlayerMove(position.Value);
        }

        // raycast detect a touched character, purchasable element, area or activity
        private bool RayCastTarget(Vector3 screenSpace){
            RaycastHit hit;
            Vector3 origin = park.cam.cam.transform.position;
            Vector3 destination = park.cam.cam.ScreenToWorldPoint(screenSpace) - park.cam.cam.transform.position;


            // Layers are tested one at a time in a fixed order, each raycast filtered to a single
            // layer within 100 units. A hit on an earlier layer therefore wins even when a later
            // layer's collider is nearer.
            if (Physics.Raycast(origin, destination.normalized, out hit, 100.0f, 1 << 10))
            {
                SetFocus(hit.collider.gameObject.GetComponent<ParkCharacter>());
                return true;
            }
            else if (Physics.Raycast(origin, destination.normalized, out hit, 100.0f, 1 << 11))
            {
                // The hit collider sits on a child object, and the ParkMapElement is on its
                // parent.
                hit.collider.gameObject.transform.parent.gameObject.GetComponent<ParkMapElement>().Buy();
                return true;
            }
            else if (Physics.Raycast(origin, destination.normalized, out hit, 100.0f, 1 << 13))
            {
                ParkMapElement mapElement = hit.collider.gameObject.transform.parent.gameObject.GetComponent<ParkMapElement>();
                PopupAddActivity popupAddActivity = Instantiate(park.resourcesManager.PopupAddActivity).GetComponent<PopupAddActivity>();
                popupAddActivity.mapElement = mapElement;
                popupAddActivity.park = park;
                return true;
            }
            else if (Physics.Raycast(origin, destination.normalized, out hit, 100.0f, 1 << 14))
            {
                // Without a focused character the tap is still consumed, so no one walks.
                if (characterFocus)
                    characterFocus.DoActivity(hit.collider.gameObject.GetComponent<ParkActivity>());
                return true;
            }

            return false;
        }

        //player move character to position on ground
        private void PlayerMove (Vector3 pos) {
            RaycastHit hitData;
            // This raycast uses no layer mask, so the first collider of any layer becomes the
            // destination.
            if (characterFocus &&  Physics.Raycast(park.cam.cam.ScreenPointToRay(pos), out hitData, 100.0f))
                characterFocus.Move(hitData.point);
        }

            public void SetFocus(ParkCharacter character)
        {
            characterFocus = character;
            park.parkMenu.SetFocus(true);
            // Selecting also collects the character's diamond, if it has one.
            character.Select();
        }

        #endregion
    }
}
