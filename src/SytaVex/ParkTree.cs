/*
 * Lets up to three park characters sit in a tree at once, with no waiting line and a joining
 * distance of 4 units. Each call claims the nearest free slot, moves the character there and sits
 * it for about ten seconds. It then frees the slot and sends the character back to the park with a
 * diamond.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

namespace SytaVex {
    
    public class ParkTree : ParkActivity
    {
        private static int WAITING_MAX_PLAYER = 0;
        private static int ACTIVITY_MAX_PLAYER = 3;
        private static float ACTIVITY_JOINING_DISTANCE = 4f;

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
            // The first rider's parent is kept as the one every rider returns to. Later riders do
            // not overwrite it.
            if (oldParent == null)
            {
                oldParent = pc.transform.parent;
            }
            Slot slot = GetClosestAvailableSlot(pc.transform.position);
            // The slot is marked used at once, before the 1-second move, so a character arriving
            // meanwhile cannot be given the same slot.
            slot.used = true;

            pc.transform.DOMove(slot.transform.position, 1f).OnComplete(() => {
                pc.transform.parent = slot.transform;
                // Zeroing the local position after parenting pins the character exactly on the
                // slot, whatever the tween left.
                pc.transform.localPosition = Vector3.zero;

                Vector3 rot = Vector3.zero;
                pc.transform.DOLocalRotate(rot, 0.3f).OnComplete(() => {
                    pc.characterAnimation.StartSitting();
                    
                    // A 1-degree turn over 10 seconds serves as the sitting timer, and the turn
                    // itself is barely visible.
                    rot.y += 1;
                    pc.transform.DOLocalRotate(rot, 10).OnComplete(() =>
                    {
                        pc.transform.parent = oldParent;
                        slot.used = false;
                        doingActivityCharacters.Remove(pc);
                        RemoveCharacter(pc);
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
            return ParkCharacter.State.ActivityTree;
        }
    }
}
