/*
 * Seats up to two characters on slots of a rocking element and lets three more register and wait,
 * then rocks the element back and forth and releases everyone at once. DoActivity jumps each
 * arriving character onto the nearest free slot, and the first landing starts Rotate. Rotate
 * chains tweens until AnimationFinish sends all seated characters away and frees the slots. The
 * rotate flag is the shared state that stops later arrivals from starting a second rocking cycle.
 */
using DG.Tweening;
using UnityEngine;

namespace SytaVex {
    public class ParkBadcule : ParkActivity
    {
        /// <summary>
        /// Set true while a rocking cycle runs and reset in AnimationFinish, so only the first
        /// character to land starts Rotate.
        /// </summary>
        private bool rotate = false;

        private static float SPEED = 0.5f;
        private static float MAX_ROTATION = 25f;
        private static int MAX_ITERATION = 10;
        private static int WAITING_MAX_PLAYER = 3;
        private static int ACTIVITY_MAX_PLAYER = 2;

        public GameObject rotatingElement;

        protected override void Awake() {
            base.Awake();
            // Registration capacity counts waiting characters too: 2 + 3 = 5.
            nbMaxCharactersRegister = ACTIVITY_MAX_PLAYER + WAITING_MAX_PLAYER;
            nbMaxCharactersDoingActivity = ACTIVITY_MAX_PLAYER;
            // Rotate tweens this child, which is found by the name below.
            rotatingElement = Utils.GetChildGameObjectByName(this.gameObject, "badcule 1");
        }

        protected override void DoActivity(ParkCharacter pc)
        {
            base.DoActivity(pc);
            // The agent is disabled so navigation does not fight the jump tween or the slot
            // parenting.
            pc.navMeshAgent.enabled = false;
            // The parent is taken once, from the first character, and AnimationFinish restores
            // every character to it.
            if (oldParent == null) {
                oldParent = pc.transform.parent;
            }

            // Get Closest Slot 
            ParkActivity.Slot slot = GetClosestAvailableSlot(pc.transform.position);
            // Marked used before the jump ends, so a second arrival picks another slot.
            slot.used = true;
            
            pc.transform.DOJump(slot.transform.position, 1, 1, 1).OnComplete(() => {
                pc.transform.parent = slot.transform;
                pc.transform.localPosition = Vector3.zero;
                pc.transform.localRotation = Quaternion.identity;
                pc.characterAnimation.StartSitting();
                pc.stopFocus = true;

                if (!rotate) {
                   Rotate(MAX_ITERATION);
                }
            });
        }

        /// <summary>
        /// it counts down from MAX_ITERATION to 0, one tween per step. 10 goes to -25 degrees in
        /// 0.5 s, then odd steps go to +25 and even steps to -25 in 1 s each, and 0 levels out. A
        /// full cycle is 11 tweens lasting 10.5 s.
        /// </summary>
        private void Rotate(float it) {
            rotate = true;
            float speed = 1f;
            Vector3 rotation = new Vector3(0f, 0f, MAX_ROTATION);
            if (it == MAX_ITERATION) {
                speed = SPEED;
            }

            if (it % 2 == 0) {
                rotation =  new Vector3(0f, 0f, -MAX_ROTATION);
            }

            if (it == 0) {
                rotation =  Vector3.zero;
            }

            rotatingElement.transform.DOLocalRotate(rotation, speed).OnComplete(() => {
                if (it > 0) {
                    Rotate(it-1);
                } else {
                    AnimationFinish();
                }
            });
        }

        private void AnimationFinish() {
            foreach (var pc in doingActivityCharacters){
                pc.transform.parent = oldParent;
                // Each character is pushed 1.5 units further out along the line from the
                // activity's center, at ground height. For example, a character at (2,0,0) around
                // a center at the origin ends at (3.5,0,0).
                var vector = pc.transform.position + (pc.transform.position - this.transform.position).normalized * 1.5f;
                vector.y = 0;
                RemoveCharacter(pc);
                pc.transform.DOMove(vector, 1.5f).OnComplete(() => {
				    // navmesh on
				    pc.navMeshAgent.enabled = true;
				    // Resetting the destination to the current spot clears any old path before
				    // Move sends the character to a new park destination.
				    pc.navMeshAgent.destination = pc.transform.position;
				    pc.Move(pc.park.GetDestination());
                    pc.AddDiamond();
                    pc.stopFocus = false;
                });
            }


            // Every slot is freed and rotate is cleared here, so the next arrival starts a new
            // cycle.
            doingActivityCharacters.Clear();
            for(int i = 0 ; i < usedSlots.Length ; i ++){
                usedSlots[i].used = false;
            }
            rotate = false;
        }

        public override ParkCharacter.State GetParkActivity()
        {
            return ParkCharacter.State.ActivityBadcule;
        }
    
    }
}
