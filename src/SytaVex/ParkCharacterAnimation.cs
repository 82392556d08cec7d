/*
 * Switches a character's animator between walking, sitting and idle through booleans, with at most
 * one of them true. Each Start method clears all three before setting its own. Until SetAnimator
 * finds an animator, every call is ignored.
 */
using UnityEngine;
using DigitalRubyShared;
using DG.Tweening;

namespace SytaVex {
    public class ParkCharacterAnimation : MonoBehaviour
    {

        /// <summary>
        /// Parameter hashes are computed once and shared by all instances.
        /// </summary>
        private static int IDLE_ID = Animator.StringToHash("Idle");
        private static int WALK_ID = Animator.StringToHash("Walk");
        private static int SITTING_ID = Animator.StringToHash("Sitting");
        private static int SELECTOR_ID = Animator.StringToHash("Selector");

        #region public

        public Park park;

        #endregion

        #region private

        private Animator animator;

        #endregion

        #region methodes

        public void SetAnimator()
        {
            // Scans all descendants for the named object; if several match, the last one in
            // traversal order wins.
            foreach (Transform trans in GetComponentsInChildren<Transform>()) {
                if (trans.name == "main_character") {
                    animator = trans.gameObject.GetComponent<Animator>();
                    if (animator == null) {
                        // A missing Animator is added and given its own copy of the park's
                        // controller.
                        animator = trans.gameObject.AddComponent<Animator>();
                        animator.runtimeAnimatorController = Instantiate(park.resourcesManager.animatorControllerPark);
                    }
                }
            }
        }

        private void SetBoolAnimator(int id, bool value)
        {
            if (animator != null)
            {
                animator.SetBool(id, value);
            }
        }

        public void StartWalking()
        {
            StopAll();

            SetBoolAnimator(WALK_ID, true);
        }

        public void StartSitting()
        {
            StopAll();
            SetBoolAnimator(SITTING_ID, true);
        }

        public void StopAll()
        {
            SetBoolAnimator(WALK_ID, false);
            SetBoolAnimator(IDLE_ID, false);
            SetBoolAnimator(SITTING_ID, false);
        }

        public void StartIdle()
        {
            StopAll();
            SetBoolAnimator(IDLE_ID, true);
        }

        #endregion

    }
}
