/*
 * Seats up to two characters on a bench with no waiting queue, each on its own timeline. A
 * character jumps to the nearest free slot, turns to the slot's orientation and sits. After a
 * ten-second tween it leaves the activity on its own, frees its slot and walks to a new park
 * destination with a diamond.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace SytaVex {
    public class ParkBench : ParkActivity
    {
        private static int WAITING_MAX_PLAYER = 0;
        private static int ACTIVITY_MAX_PLAYER = 2;
        private static float ACTIVITY_JOINING_DISTANCE = 2f;

        protected override void Awake()
        {
            base.Awake();
            nbMaxCharactersRegister = ACTIVITY_MAX_PLAYER + WAITING_MAX_PLAYER;
            nbMaxCharactersDoingActivity = ACTIVITY_MAX_PLAYER;
            // Unlike the rocking activity, a joining distance of 2 units is set here.
            activityJoiningDistance = ACTIVITY_JOINING_DISTANCE;
        }

        protected override void DoActivity(ParkCharacter pc)
        {
            base.DoActivity(pc);
            pc.navMeshAgent.enabled = false;
            // The parent is taken from the first character and restored to each character as it
            // leaves.
            if (oldParent == null) {
                oldParent = pc.transform.parent;
            }
            
            // Get Closest Slot 
            ParkActivity.Slot slot = GetClosestAvailableSlot(pc.transform.position);
            slot.used = true;

            // sit to bench anim
            pc.transform.DOJump(slot.transform.position, 1, 1, 1).OnComplete(() => {
                pc.transform.parent = slot.transform;
                pc.transform.localPosition = Vector3.zero;

                // rotate
                Vector3 rot = Vector3.zero;
                pc.transform.DOLocalRotate(rot, 0.3f).OnComplete(() => {
                    //anim sitting
                    pc.characterAnimation.StartSitting();

                    // sitting time
                    rot.y = rot.y + 1;
                    // The 1 degree turn over 10 s serves only as a sitting timer, and its
                    // completion ends the stay.
                    pc.transform.DOLocalRotate(rot, 10f).OnComplete(() => {
                        pc.transform.parent = oldParent;
                        // Each character frees its own slot and removes itself, so characters
                        // leave independently rather than as a group.
                        slot.used = false;
                        doingActivityCharacters.Remove(pc);
                        RemoveCharacter(pc);

                        // navmesh on
                        pc.navMeshAgent.enabled = true;
                        pc.navMeshAgent.destination = pc.transform.position;
                        pc.Move(pc.park.GetDestination());
                        pc.AddDiamond();
                    });
                });
            });
        }

        public override ParkCharacter.State GetParkActivity()
        {
            return ParkCharacter.State.ActivityBench;
        }
    }
}
