/*
 * Drives one park visitor. A timer loop decides every 2 to 6 s whether to walk, join an activity
 * or idle, a polling coroutine watches navigation, and diamonds appear above the character on a
 * random timer until selection collects them. The state property is the single place where idle
 * behavior and the speech bubble are updated. onGoingActivity ties the character to an activity:
 * while it is set, the timer loop leaves the character alone. Every new walk or activity first
 * passes CleanAction, which leaves the current activity or refuses if it cannot be cancelled.
 */
using UnityEngine;
using UnityEngine.AI;
using DigitalRubyShared;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

namespace SytaVex {

    public class ParkCharacter : MonoBehaviour
    {
        public static float SPEED = 2f;
        public static float DEGREE_SPEED = 6f;
        public static float CHARACTERS_MINIMUM_DISTANCE = 5f;
        public static float UPDATE_STATE_MINIMUM_TIME = 2f;
        public static float UPDATE_STATE_MAXIMUM_TIME = 6f;

        public enum State
        {
            None,
            Collision,
            Move,
            Idle,
            ActivityToboggan,
            ActivitySwing,
            ActivityTree,
            ActivityTurnStile,
            ActivityBadcule,
            ActivityBench,
            ActivitySandbox,
        }


        #region public 

        public Park park { get; set; }
        /// <summary>
        /// Index into the resources' character prefabs, used by SetCharacterSkin.
        /// </summary>
        public int num { get; set; }

        public bool dialogue { get; set; }
        /// <summary>
        /// Activities set this while they hold the character, and ParkCam stops following the
        /// character while it is true.
        /// </summary>
        public bool stopFocus { get; set; }


        public NavMeshAgent navMeshAgent { get; set; }
        public ParkCharacterAnimation characterAnimation { get; set; }
        public SpriteRenderer selected;
        public ParkActivity onGoingActivity;


        #endregion

        #region private

        private GameObject _characterSkin;
        private Rigidbody _rb;
        private Diamond diamond;
        public Infobulle _infobulle;
        private Coroutine _destinationCheck;

        public State _state;
        public State state
        {
            get
            {
                return _state;
            }
            set
            {
                // Setting the same state twice does nothing, so repeated Idle picks neither
                // restart the idle animation nor redisplay the bubble.
                if (_state != value)
                {
                    if (value == State.Idle)
                    {
                        // Entering Idle halts the agent in place and plays idle; other states
                        // leave movement to their callers.
                        navMeshAgent.isStopped = true;
                        characterAnimation.StartIdle();
                    }

                    _state = value;
                    _infobulle.Display(value);
                }
            }
        }



        #endregion

        #region methodes

        void Awake()
        {
            navMeshAgent = GetComponent<NavMeshAgent>();
        }

        void Start()
        {
            Debug.Log(_infobulle);
            // Created here, before SetCharacterSkin, because that method calls SetAnimator on it.
            characterAnimation = gameObject.AddComponent<ParkCharacterAnimation>();
            characterAnimation.park = park;
            SetCharacterSkin();
            // Starts both self-rescheduling loops, the state changes and the diamond timer.
            ChangeState();
            AddDiamondInvoke();
        }

        void Update()
        {
            selected.gameObject.SetActive(this == park.characterController.characterFocus);
        }

        private void AddDiamondInvoke()
        {
            // The next diamond is due in 15 to 600 s, picked fresh on each call.
            Invoke("AddDiamond", UnityEngine.Random.Range(15f, 600f));
        }

        public void AddDiamond()
        {
            // Only one diamond exists at a time, and a waiting one blocks a new spawn. A timer is
            // still scheduled, and activities also call this when they finish, so each call adds
            // another pending timer.
            if (diamond == null)
            {
                GameObject d = Instantiate(park.resourcesManager.diamond, transform);
                diamond = d.GetComponent<Diamond>();
                diamond.transform.localPosition = Vector3.up * 2f;
            }
            AddDiamondInvoke();
        }

        public void HideDialogue()
        {
            _infobulle.Hide();
        }

        private bool CanChangeState()
        {
            return onGoingActivity == null;
        }

        private void ChangeState()
        {
            if (CanChangeState())
            {
                // The integer range is 0 to 49: 0 to 9 walks (20%), exactly 10 tries an activity
                // (2%), and 11 to 49 idles (78%).
                int rand = UnityEngine.Random.Range(0, 50);

                if (rand < 10)
                {
                    Move(park.GetDestination());
                } else if (rand == 10)
                {
                    SelectActivity();
                } else {
                    state = State.Idle;
                }
            }

            // Rescheduled on every call, including while an activity blocks the change, so the
            // loop keeps running through activities.
            Invoke("ChangeState", UnityEngine.Random.Range(UPDATE_STATE_MINIMUM_TIME, UPDATE_STATE_MAXIMUM_TIME));
        }

        private void SelectActivity()
        {
            // Holds one entry per activity kind that has a non-full instance. The pick is uniform
            // over kinds, and the chosen Do method looks up the closest instance again.
            var possibilities = new List<System.Action>();

            if (park.GetClosestParkTobogganNotFull(transform.position) != null)
                possibilities.Add(DoToboggan);
            if (park.GetClosestParkSwingNotFull(transform.position) != null)
                possibilities.Add(DoSwing);
            if (park.GetClosestParkTreeNotFull(transform.position) != null)
                possibilities.Add(DoTree);
            if (park.GetClosestParkTurnstileNotFull(transform.position) != null)
                possibilities.Add(DoTurnStile);
            if (park.GetClosestParkBenchNotFull(transform.position) != null)
                possibilities.Add(DoBench);
            if (park.GetClosestParkBadculeNotFull(transform.position) != null)
                possibilities.Add(DoBadcule);
            if (park.GetClosestParkSandboxNotFull(transform.position) != null)
            possibilities.Add(DoSandbox);

            // With no activity available, the character idles instead.
            if (possibilities.Count == 0)
            {
                state = State.Idle;
                return;
            }
            possibilities[UnityEngine.Random.Range(0, possibilities.Count)]();
        }

        private IEnumerator CheckDestination(System.Action callback1, System.Action callback2)
        {
            bool reachDestination = false;
            // Polls every 0.1 s rather than every frame.
            while (!reachDestination)
            {
                yield return new WaitForSeconds(.1f);
                if (navMeshAgent.enabled && !navMeshAgent.pathPending)
                {
                    if (navMeshAgent.remainingDistance <= navMeshAgent.stoppingDistance)
                    {
                        // Arrival needs the agent enabled, the path computed, the remaining
                        // distance within the stopping distance, and either no path left or zero
                        // velocity. The callbacks then run once, stopping the animation first and
                        // then running the caller's callback.
                        if (!navMeshAgent.hasPath || navMeshAgent.velocity.sqrMagnitude == 0f)
                        {
                            reachDestination = true;
                            callback1?.Invoke();
                            callback2?.Invoke();
                        }
                    }
                }
            }
        }

        public void SetDestination(Vector3 dest, System.Action callback = null)
        {
            characterAnimation.StartWalking();
            navMeshAgent.SetDestination(dest);
            navMeshAgent.isStopped = false;

            if (_destinationCheck != null)
            {
                // Only one check runs per character: a new destination cancels the old check, so
                // the earlier callback never fires.
                StopCoroutine(_destinationCheck);
            }

            _destinationCheck = StartCoroutine(CheckDestination(() =>
            {
                characterAnimation.StopAll();
            }, callback));
        }

        public void Move(Vector3 dest)
        {
            // Returns without moving when the current activity refuses to let the character go.
            if (!CleanAction())
                return;

            state = State.Move;
            SetDestination(dest, () =>
            {
                // On arrival the state returns to Idle, which halts the agent and plays idle.
                state = State.Idle;
            });
        }

        public void DoActivity(ParkActivity activity)
        {
            if (!CleanAction())
                return;
            // Recorded as ongoing only once joined, so a full or refused activity leaves the visitor
            // free to change state.
            if (activity != null && !activity.IsFull() && activity.AddCharacter(this))
            {
                onGoingActivity = activity;
                activity.transform.DOShakeScale(0.3f, 0.1f, 10);
                state = activity.GetParkActivity();
            }
        }

        public void DoToboggan()
        {
            DoActivity(park.GetClosestParkTobogganNotFull(transform.position));
        }

        public void DoTree()
        {
            DoActivity(park.GetClosestParkTreeNotFull(transform.position));
        }

        public void DoSwing()
        {
            DoActivity(park.GetClosestParkSwingNotFull(transform.position));
        }

        public void DoTurnStile()
        {
            DoActivity(park.GetClosestParkTurnstileNotFull(transform.position));
        }

        public void DoBench()
        {
            DoActivity(park.GetClosestParkBenchNotFull(transform.position));
        }

        public void DoSandbox()
        {
            DoActivity(park.GetClosestParkSandboxNotFull(transform.position));
        }

        public void DoBadcule()
        {
            DoActivity(park.GetClosestParkBadculeNotFull(transform.position));
        }

        private bool CleanAction()
        {
            if (onGoingActivity != null)
            {
                // The activity decides whether this character may leave; if it refuses, the
                // caller's action is dropped.
                if (!onGoingActivity.CanCancelCharacter(this))
                    return false;
                HideDialogue();
                // Leaving the activity and then clearing the link lets ChangeState act on this
                // character again.
                onGoingActivity.RemoveCharacter(this);
                onGoingActivity = null;
            }

            return true;
        }

        private void SetCharacterSkin()
        {
            // num must be a valid index into the characters list.
            _characterSkin = Instantiate(park.resourcesManager.characters[num], transform);
            _characterSkin.transform.localPosition = Vector3.up * 0.53f;

            if (_characterSkin.GetComponentInChildren<Camera>())
            {
                Destroy(_characterSkin.GetComponentInChildren<Camera>().gameObject);
            }

            characterAnimation.SetAnimator();
        }

        public void Select()
        {
            // Without a waiting diamond, selecting does nothing more.
            if (!diamond)
                return;
            

            // Whatever the config flag says, the diamond is collected and the reference cleared,
            // which lets the next AddDiamond spawn a new one.
            if (DataManager.GetConfig().show_pub_on_clic_character_with_diamonds)
            {

                diamond.GetDiamond();
                diamond = null;
              
            }
            else
            {
                diamond.GetDiamond();
                diamond = null;
            }
        }

        #endregion
    }
}
