/*
 * A sandbox activity where up to four characters play at once with no waiting queue. Each
 * character jumps into the nearest free slot, sits and turns slowly, then jumps back out. It is
 * then released from the activity and walks on with a diamond reward.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

namespace SytaVex {
	public class ParkSandbox : ParkActivity {
		private static int WAITING_MAX_PLAYER = 0;
		private static int ACTIVITY_MAX_PLAYER = 4;
		private static float ACTIVITY_JOINING_DISTANCE = 4f;

		protected override void Awake() {
			base.Awake();
			nbMaxCharactersRegister = ACTIVITY_MAX_PLAYER + WAITING_MAX_PLAYER;
			nbMaxCharactersDoingActivity = ACTIVITY_MAX_PLAYER;
			activityJoiningDistance = ACTIVITY_JOINING_DISTANCE;
		}

		protected override void DoActivity(ParkCharacter pc) {
			base.DoActivity(pc);

			pc.navMeshAgent.enabled = false;
			// Only the first character's parent is remembered, and every character is later
			// restored to that parent.
			if(oldParent == null)
				oldParent = pc.transform.parent;
			ParkActivity.Slot slot = GetClosestAvailableSlot(pc.transform.position);
			slot.used = true;
			pc.transform
				.DOJump(
					slot.transform.position,
					1.0f,
					1,
					1.0f
				)
				.OnComplete(() => {
					pc.transform.parent = slot.transform;
					pc.transform.localPosition = Vector3.zero;
					Vector3 rot = Vector3.zero;
					pc.transform
						.DOLocalRotate(rot, .3f)
						.OnComplete(() => {
							pc.characterAnimation.StartSitting();
							rot.y += 1;
							// Turning one degree over 10 s keeps the character sitting for that
							// long before leaving.
							pc.transform
								.DOLocalRotate(rot, 10.0f)
								.OnComplete(() => {
									pc.transform.parent = oldParent;
									slot.used = false;
									
									// The exit point is 2.5 units outward from the sandbox centre,
									// along the line through the character, at ground height.
									Vector3 pos = pc.transform.position + (pc.transform.position - transform.position).normalized * 2.5f;
									pos.y = 0f;

									pc.transform
										.DOJump(
											pos,
											1.0f,
											1,
											1.5f
										)
										.OnComplete(() => {
											doingActivityCharacters.Remove(pc);
											RemoveCharacter(pc);
											pc.navMeshAgent.enabled = true;
											pc.navMeshAgent.destination = pc.transform.position;
											pc.Move(pc.park.GetDestination());
											pc.AddDiamond();
										});
								});
						});
				 });
		}

		public override ParkCharacter.State GetParkActivity() {
			return ParkCharacter.State.ActivitySandbox;
		}
	}
}
