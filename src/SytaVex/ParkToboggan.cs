/*
 * Runs a toboggan ride for one park character at a time, with up to three more registered as
 * waiting. DoActivity takes the character off its nav mesh agent and parents it to the first used
 * slot. It then chains tweens through the first three used slots and hands the character back to
 * the park with a diamond. Each tween starts from the previous one's completion callback, so the
 * steps always run in order.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

namespace SytaVex {
    
    public class ParkToboggan : ParkActivity
    {
        private static int WAITING_MAX_PLAYER = 3;
        private static int ACTIVITY_MAX_PLAYER = 1;

        protected override void Awake()
        {
            base.Awake();
            
            // Registration capacity is riders plus waiters: 1 + 3 = 4.
            nbMaxCharactersRegister = ACTIVITY_MAX_PLAYER + WAITING_MAX_PLAYER;
            nbMaxCharactersDoingActivity = ACTIVITY_MAX_PLAYER;
        }
        
        protected override void DoActivity(ParkCharacter pc)
        {
            base.DoActivity(pc);
            
            pc.navMeshAgent.enabled = false;
            oldParent = pc.transform.parent;
            // The character stays parented to this first slot for the whole ride. The second and
            // third slots are only used as world-space move targets.
            Slot slot = usedSlots[0];
            pc.transform.parent = slot.transform;
            pc.transform.localRotation = Quaternion.identity;
            
            pc.transform.DOMove(slot.transform.position, 2f).OnComplete(delegate
            {
                slot = usedSlots[1];
                pc.transform.DOMove(slot.transform.position, 0.5f).OnComplete(delegate
                {
                    slot = usedSlots[2];
                    // The last leg waits a random 0.5 to 2 seconds. When it starts, the character
                    // sits and tilts by -45 degrees about its local x axis over 0.45 seconds.
                    pc.transform.DOMove(slot.transform.position, 0.8f)
                        .SetDelay(Random.Range(0.5f, 2f)).OnStart(delegate
                        {
                            pc.characterAnimation.StartSitting();
                            pc.transform.DOLocalRotate(pc.transform.localEulerAngles + new Vector3(-45f, 0f, 0f), 0.45f);
                        })
                        .OnComplete(delegate
                        {
                            // Reverses the tilt from whatever angle was reached, over 0.25
                            // seconds, before the character is released.
                            pc.transform.DOLocalRotate(
                                pc.transform.localEulerAngles - new Vector3(-45f, 0f, 0f), 0.25f)
                                .OnComplete(delegate
                                {
                                    pc.transform.parent = oldParent;
                                    doingActivityCharacters.Remove(pc);
                                    RemoveCharacter(pc);
                                    pc.navMeshAgent.enabled = true;
                                    // The agent is re-enabled and aimed at the spot where the ride
                                    // left the character before Move sends it on to the park's
                                    // next destination.
                                    pc.navMeshAgent.destination = pc.transform.position;
                                    pc.Move(pc.park.GetDestination());
                                    pc.AddDiamond();
                                });
                        });
                });
            });
        }

        public override ParkCharacter.State GetParkActivity()
        {
            return ParkCharacter.State.ActivityToboggan;
        }
    }
}
