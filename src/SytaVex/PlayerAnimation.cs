/*
 * Drives the Animator of the player's current model through hashed parameter IDs. SetAnimator must
 * run after each model change to find that animator, and until then the walking methods do
 * nothing. Update watches the game status and sets the Menu flag only when the status changes.
 * StartWalking and ForceAnimationChange use the Selector value to pick among animation variants.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace SytaVex
{
    public class PlayerAnimation : MonoBehaviour
    {
        private static int JUMP1_ID = Animator.StringToHash("Jump1");
        private static int JUMP2_ID = Animator.StringToHash("Jump2");
        private static int JUMP3_ID = Animator.StringToHash("Jump3");
        private static int JUMP4_ID = Animator.StringToHash("Jump4");
        private static int MENU_ID = Animator.StringToHash("Menu");
        private static int WALK1_ID = Animator.StringToHash("Walk1");
        private static int WALK2_ID = Animator.StringToHash("Walk2");
        private static int FORCEANIMATION_ID = Animator.StringToHash("ForceAnimationChange");
        private static int SELECTOR_ID = Animator.StringToHash("Selector");

        private Animator animator;
        public Player player { get; set; }
        /// <summary>
        /// Last game status acted on, so Update sets the Menu flag only once per change.
        /// </summary>
        private Game.Status gameStatus;

        private void Update()
        {
            if (FindObjectOfType<Game>().status == gameStatus || animator == null)
            {
                return;
            }
            // Statuses other than WillPlaying and Menu are only recorded and leave the flag as it
            // was.
            if (player.game.status == Game.Status.WillPlaying)
            {
                animator.SetBool(MENU_ID, false);
            }
            else if (player.game.status == Game.Status.Menu)
            {
                animator.SetBool(MENU_ID, true);
            }
            gameStatus = player.game.status;
        }

        public void SetAnimator()
        {
            foreach (Transform trans in GetComponentsInChildren<Transform>())
            {
                // If several children share this name, the last one found wins.
                if(trans.name == "main_character")
                {
                    animator = trans.gameObject.GetComponent<Animator>();
                    if (animator == null)
                    {
                        // A model without an animator gets one, along with its own copy of the
                        // game controller.
                        animator = trans.gameObject.AddComponent<Animator>();
                        animator.runtimeAnimatorController = Instantiate(player.game.resourcesManager.animatorControllerGame);
                    }
                }
            }
        }

        public void StartWalking()
        {
            if (animator == null)
            {
                return;
            }
            // Even Selector values walk with Walk1 and odd ones with Walk2; for example, Selector
            // 3 plays Walk2.
            if (animator.GetInteger(SELECTOR_ID) % 2 == 0)
            {
                animator.SetBool(WALK1_ID, true);
            }
            else
            {
                animator.SetBool(WALK2_ID, true);
            }
        }

        public void StopWalking()
        {
            if (animator == null)
            {
                return;
            }
            animator.SetBool(WALK1_ID, false);
            animator.SetBool(WALK2_ID, false);
        }

        public void ForceAnimationChange()
        {
            // Integer Random.Range excludes its upper bound, so Selector takes a value from 0 to
            // 6.
            animator.SetInteger(SELECTOR_ID, UnityEngine.Random.Range(0, 7));
            animator.SetTrigger(FORCEANIMATION_ID);
        }

        public void PlayStartJump()
        {
        }
    }
}
