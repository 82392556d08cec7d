/*
 * Spins each collectible diamond, credits one diamond when it is collected, then flies it toward
 * the top-right of the screen and destroys it. A diamond is collected on contact with the player,
 * or automatically in any game phase other than WillDiamonds and Diamonds. Touching one also
 * collects every diamond listed before it under the game's Diamonds object.
 */
using UnityEngine;
using DG.Tweening;

namespace SytaVex {
    public class Diamond : MonoBehaviour
    {
        private static float SPEED_TAKE = 0.75f;

        public Game game;

        /// <summary>
        /// Guards GetDiamond so a diamond is credited once, even when Update and the trigger both
        /// fire.
        /// </summary>
        private bool _dead = false;

        private void Update(){
            transform.localEulerAngles += Vector3.up * Time.deltaTime * 160.0f;

            if(!game || game.status == Game.Status.Diamonds || game.status == Game.Status.WillDiamonds)
                return;

            GetDiamond();
        }

        void OnTriggerEnter(Collider other){
            if(other.GetComponent<PlayerController>() == null)
                return;

            GetDiamond();
            CheckBackDiamond();
        }

        public void GetDiamond(){
            if(_dead)
                return;
            _dead = true;

            DataManager.AddDiamonds(1);

            // The target point is 130 by 160 pixels in from the top-right corner, 20 units in
            // front of the camera.
            Vector3 posTarget = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width - 130, Screen.height - 160, 20));
            transform.DOMove(posTarget, SPEED_TAKE).OnComplete(() => {
                Destroy(gameObject);
            });
            transform.DORotate(Vector3.right * 360, SPEED_TAKE, RotateMode.LocalAxisAdd);
            transform.DOScale(transform.localScale.x * 0.5f, SPEED_TAKE);
        }

        /// <summary>
        /// Collects diamonds that come earlier in child order than this one, so any the player
        /// passed are credited too; the loop stops at this diamond.
        /// </summary>
        private void CheckBackDiamond(){
            if(!game)
                return;

            Diamond[] diamonds = game.diamonds.GetComponentsInChildren<Diamond>();

            if(diamonds == null || diamonds.Length == 0)
                return;

            if(diamonds[0] == this)
                return;

            for(int i = 0; i < diamonds.Length && diamonds[i] != this; ++i){
                diamonds[i].GetDiamond();
            }
        }
    }
}
