/*
 * Runs a merry-go-round that carries up to six characters, with three more allowed to wait and a
 * joining distance of 4 units. Each arriving character jumps onto the nearest free slot and rides
 * as its child. The first arrival starts a 15-second spin; when it ends, every rider is thrown
 * outward, all slots are freed and the ride can start again. DoActivity, StartRotating and
 * CanCancelCharacter share the rotate flag to tell whether a spin is under way.
 */
using DG.Tweening;
using UnityEngine;

namespace SytaVex {
    public class ParkTurnstile : ParkActivity
    {
        private static int WAITING_MAX_PLAYER = 3;
        private static int ACTIVITY_MAX_PLAYER = 6;
        private static float ACTIVITY_JOINING_DISTANCE = 4f;

        /// <summary>
        /// True from the start of a spin until its completion callback has released every rider.
        /// </summary>
        private bool rotate;

        protected override void Awake()
        {
            base.Awake();
            
            nbMaxCharactersRegister = ACTIVITY_MAX_PLAYER + WAITING_MAX_PLAYER;
            nbMaxCharactersDoingActivity = ACTIVITY_MAX_PLAYER;
            activityJoiningDistance = ACTIVITY_JOINING_DISTANCE;
        }
        
        protected override void DoActivity(ParkCharacter pc)
        {
            base.DoActivity(pc);
            
            pc.navMeshAgent.enabled = false;
            if (oldParent == null)
            {
                oldParent = pc.transform.parent;
            }
            Slot slot = GetClosestAvailableSlot(pc.transform.position);
            slot.used = true;
            pc.transform.DOJump(slot.transform.position, 0.5f, 1, 1f).OnComplete(delegate
            {
                pc.transform.parent = slot.transform;
                pc.transform.localPosition = Vector3.zero;
                pc.transform.localRotation = Quaternion.identity;
                // Set on landing and cleared only after the character is thrown off and walking
                // again.
                pc.stopFocus = true;
                StartRotating();
            });
        }

        private void StartRotating()
        {
            // Characters who land during a spin just ride along, so only one spin tween runs at a
            // time.
            if (rotate)
            {
                return;
            }
            rotate = true;

            // 5400 degrees over 15 seconds is 15 full turns, or 360 degrees per second.
            // FastBeyond360 makes the tween turn the whole amount instead of taking the shortest
            // way.
            transform.DORotate(new Vector3(0f, 5400, 0f), 15f, RotateMode.FastBeyond360).OnComplete(delegate
            {
                foreach (ParkCharacter pc in doingActivityCharacters)
                {
                    pc.transform.parent = oldParent;
                    // Each rider lands 1.5 units further out along its direction from the
                    // turnstile's center, at ground height.
                    Vector3 jumpPosition = pc.transform.position + (pc.transform.position - transform.position).normalized * 1.5f;
                    jumpPosition.y = 0f;
                    RemoveCharacter(pc);
                    pc.transform.DOMove(jumpPosition, 1.5f).OnComplete(delegate
                    {
                        pc.navMeshAgent.enabled = true;
                        pc.navMeshAgent.destination = pc.transform.position;
                        pc.Move(pc.park.GetDestination());
                        pc.AddDiamond();
                        pc.stopFocus = false;
                    });
                }
                // Clearing the rider list and freeing every slot after the loop leaves the
                // turnstile empty for the next group.
                doingActivityCharacters.Clear();
                for (int i = 0; i < usedSlots.Length; i++)
                {
                    usedSlots[i].used = false;
                }
                rotate = false;
            });
        }

        public override bool CanCancelCharacter(ParkCharacter pc)
        {
            // A character may leave unless it is riding during a spin that is running.
            return !rotate || !doingActivityCharacters.Contains(pc);
        }

        public override ParkCharacter.State GetParkActivity()
        {
            return ParkCharacter.State.ActivityTurnStile;
        }
    }
}
