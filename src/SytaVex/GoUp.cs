/*
 * Holds its object at y -10, raises it to y 0 over one second when a round is about to start, and
 * drops it back when the menu returns.
 */
using DG.Tweening;
using UnityEngine;

namespace SytaVex {
    public class GoUp : MonoBehaviour
    {
        public Game game;

        public bool forceUp { get; set; }

        void Start(){
            Reset();
        }

        void Reset(){
            Vector3 lpos = transform.position;
            lpos.y = -10;
            transform.position = lpos;
        }

        void Update(){
            if(game.status == Game.Status.WillPlaying){
                // _animDone makes the tween start once per round rather than every frame, and
                // tells the menu branch that a reset is needed.
                if(_animDone)
                    return;
                    
                transform.DOMoveY(0, 1, false);
                _animDone = true;
                return;
            }
            if(game.status == Game.Status.Menu){
                if(!_animDone)
                    return;
                    // Kills any rise still in progress before snapping back, so the tween cannot
                    // override the reset.
                    transform.DOKill();
                    Reset();
                    _animDone = false;
            }
        }

        private bool _animDone = false;
    }
}
