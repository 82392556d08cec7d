/*
 * A swing activity with one rider and up to three waiting. The rider is parented to a slot, turned
 * to match it and hopped onto the seat. DoAction then swings the frame back and forth with growing
 * then shrinking amplitude while the seat tilts the opposite way. AnimationFinish releases the
 * rider.
 */
using UnityEngine;
using DG.Tweening;

namespace SytaVex {

	public class ParkSwing : ParkActivity {
		private static float ROTATION_CHAIR = 20;
		private static float MAX_ROTATION = 45;
		private static float SPEED = .5f;
		private static float SPEED_CHAIR = .25f;
		private static int WAITING_MAX_PLAYER = 3;
		private static int ACTIVITY_MAX_PLAYER = 1;
		private GameObject _swingUp;
		private GameObject _swingLow;

		protected override void Awake() {
			base.Awake();
			nbMaxCharactersRegister = ACTIVITY_MAX_PLAYER + WAITING_MAX_PLAYER;
			nbMaxCharactersDoingActivity = ACTIVITY_MAX_PLAYER;
			
			// These are looked up by child name, so the swing prefab needs children named
			// swing-main and swing-low.
			_swingUp = Utils.GetChildGameObjectByName(gameObject, "swing-main");
			_swingLow = Utils.GetChildGameObjectByName(gameObject, "swing-low");

		}

		protected override void DoActivity(ParkCharacter pc) {
			base.DoActivity(pc);
			pc.navMeshAgent.enabled = false;
			oldParent = pc.transform.parent;
			ParkActivity.Slot slot = GetClosestAvailableSlot(pc.transform.position);
			slot.used = true;
			pc.transform.parent = slot.transform;

			Vector3 rot = Vector3.zero;
			pc.transform
				.DOLocalRotate(rot, .2f)
				.OnComplete(() => {
					pc.transform.DOLocalJump(new Vector3(0f, -.4f, 0f), 1.0f, 1, 1.0f)
						.OnComplete(() => {
							pc.stopFocus = true;
							pc.characterAnimation.StartSitting();
							
							DoAction(5f);
						});
				});
		}

		//https://www.youtube.com/watch?v=59g-H2YbZ9A
		private void DoAction(float angle = 5f, bool up = true) {
			// Each call is one full swing of plus or minus angle, taking 2 × SPEED = 1 s.
			// Amplitude rises 5, 10 … 45, repeats 45 once, then falls 40 … 5; reaching 0 ends the
			// ride after 18 swings. The start angle must be a positive multiple of 5 so the
			// countdown lands exactly on 0.
			_swingLow.transform.DOLocalRotate(Vector3.right * ROTATION_CHAIR, SPEED_CHAIR);
			_swingUp.transform
				.DOLocalRotate(Vector3.right * angle, SPEED)
				.OnComplete(() => {
					_swingLow.transform.DOLocalRotate(Vector3.left * ROTATION_CHAIR, SPEED_CHAIR);
					_swingUp.transform
						.DOLocalRotate(Vector3.left * angle, SPEED)
						.OnComplete(() => {
							if(up && angle >= MAX_ROTATION) {
								DoAction(angle, false);
							} else {
								if(up) {
									angle += 5;
								} else {
									angle -= 5;
								}
								if(angle == 0) {
									_swingLow.transform.DOLocalRotate(Vector3.zero, SPEED_CHAIR);
									AnimationFinish();
								} else {
									DoAction(angle, up);
								}
							}
						});
				})
				;
		}

		private void AnimationFinish() {
			// Takes the first entry of doingActivityCharacters as the rider.
			ParkCharacter pc = doingActivityCharacters[0];
			pc.stopFocus = false;
			doingActivityCharacters.Remove(pc);
			pc.transform.parent = oldParent;
			CleanSlot();
			RemoveCharacter(pc);
			// The rider is moved 1.5 units along world -z from the swing before the nav agent
			// takes over again.
			pc.transform
				.DOMove(transform.position + new Vector3(0, 0, -1.5f), 1.0f)
				.OnComplete(() => {
					pc.navMeshAgent.enabled = true;
					pc.navMeshAgent.destination = pc.transform.position;
					pc.Move(pc.park.GetDestination());
					pc.AddDiamond();
				});
		}

		private void CleanSlot() {
			foreach(ParkActivity.Slot slot in usedSlots) {
				slot.used = false;
			}
		}

		public override ParkCharacter.State GetParkActivity() {
			return ParkCharacter.State.ActivitySwing;
		}
	}
}
