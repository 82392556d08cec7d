/*
 * Shows an activity icon in a bubble above a park character. The bubble starts hidden; Display
 * picks the icon sprite from the park's resources for the character's activity state and shows it,
 * and Hide turns it off. After movement each frame, it copies the camera's rotation with the yaw
 * set to zero.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SytaVex {
    public class Infobulle : MonoBehaviour
    {
        public Image infobulle;
        public ParkCharacter parkCharacter;

        void Awake()
        {
            
        }

        void Start(){
            infobulle.gameObject.SetActive(false);
        }

        void Update(){
            
            

        }

        /// <summary>
        /// Runs in LateUpdate, so the camera has already moved this frame; zeroing y keeps the
        /// bubble's yaw fixed while it matches the camera's tilt.
        /// </summary>
        void LateUpdate(){
            Vector3 eulerAngles = Camera.main.transform.eulerAngles;
            eulerAngles.y = 0;
            transform.eulerAngles = eulerAngles;
        }

        public void Display(ParkCharacter.State activity){
            
            Sprite spriteActivity;
            switch (activity)
            {
                case ParkCharacter.State.ActivityToboggan:
                    spriteActivity = parkCharacter.park.resourcesManager.IcoToboggan;
                break;
                case ParkCharacter.State.ActivitySwing:
                    spriteActivity = parkCharacter.park.resourcesManager.IcoSwing;
                break;
                case ParkCharacter.State.ActivityTree:
                    spriteActivity = parkCharacter.park.resourcesManager.IcoTree;
                break;
                case ParkCharacter.State.ActivityTurnStile:
                    spriteActivity = parkCharacter.park.resourcesManager.IcoTurnstile;
                break;
                case ParkCharacter.State.ActivityBadcule:
                    spriteActivity = parkCharacter.park.resourcesManager.IcoBadcule;
                break;
                case ParkCharacter.State.ActivityBench:
                    spriteActivity = parkCharacter.park.resourcesManager.IcoBench;
                break;
                case ParkCharacter.State.ActivitySandbox:
                    spriteActivity = parkCharacter.park.resourcesManager.IcoSandbox;
                break;
                // States without an icon leave the bubble as it was, neither showing nor hiding
                // it.
                default:
                    return;
            }

            infobulle.gameObject.SetActive(true);

            infobulle.sprite = spriteActivity;

        }

        public void Hide(){
            infobulle.gameObject.SetActive(false);
        }
    }
}
