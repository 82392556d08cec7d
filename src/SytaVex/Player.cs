/*
 * Drives one jumping character in the game, either the one the user controls or another
 * competitor. Jump moves it from Resting to Jumping. A tap at rest starts a hop back to its rest
 * spot, a tap in the air turns it into a double jump with a random flip, and one more tap queues a
 * jump for the landing. Each landing reports to the player slot, shakes the model and, in
 * Challenge mode, scores the beam turns passed. Lose, Touch, Reset and Revive handle falls, red
 * hit flashes and restarts, while ChangeCharacter swaps the model that shaking, flipping and
 * coloring act on.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace SytaVex {
    public class Player : MonoBehaviour
    {
        public Game game;
        public PlayerPseudo playerPseudo;
        /// <summary>
        /// Set by a tap made during a double jump. The landing then starts another jump.
        /// </summary>
        private bool _willJump;
        private bool _doubleJump;
        /// <summary>
        /// Beam turn count already scored. Each landing compares it with the slot's current count.
        /// </summary>
        private int _beamNbTurn;
        /// <summary>
        /// Rest position that every jump lands back on.
        /// </summary>
        private Vector3 _defPos;
        private GameObject _character;
        public PlayerAnimation playerAnimation;
        private bool _isTouch;
        /// <summary>
        /// One word is picked at random for the floating text shown on a double jump in Challenge
        /// mode.
        /// </summary>
        private static string[] SUCCESS_WORDS = { "Wow !", "Good !", "Well done !", "Great !", "Perfect !", "Amazing !" };
        public static float JUMP_POWER = 1.5f;
        public static float JUMP_COEF_DURATION = 0.9f;
        private int _numCharacter;
        public PlayerSlot playerSlot { get; set; }
        public bool isThePlayer { get; set; }
        public Status status { get; set; }

        public enum Side
        {
            Right,
            Left,
            None
        }

        public enum Status
        {
            Jumping,
            Resting,
            Dead
        }

        private void Awake()
        {
            // The animation component is added and linked before Reset runs, because Reset may
            // build the model and bind its animator.
            playerAnimation = gameObject.AddComponent<PlayerAnimation>();
            playerAnimation.player = this;
            Reset(true);
        }

        public float JumpDuration()
        {
            // The duration shrinks as the center's degree value grows, so if GetDegree doubles,
            // each jump takes half as long. The 0.9 factor keeps it a little below the base value.
            return Center.ROUND_TIME_DEFAULT / Center.NB_PLAYERS * Center.DEGREE / game.center.GetDegree() * JUMP_COEF_DURATION;
        }

        private void Start()
        {
            if (isThePlayer)
            {
                // The user's character rests on the edge of the area, AREA_RADIUS toward negative
                // z. Other characters keep their placed spot, flattened to ground height.
                _defPos = new Vector3(0, 0, -Center.AREA_RADIUS);
                return;
            }
            _defPos = transform.localPosition;
            _defPos.y = 0;
        }

        private void Update()
        {
            if(game.status == Game.Status.Menu)
            {
                // The name label is hidden only on the main menu.
                this.playerPseudo.gameObject.SetActive(false);
            }
            else
            {
                this.playerPseudo.gameObject.SetActive(true);
            }
        }

        private void OnDestroy()
        {
            transform.DOKill();
        }

        private void OnTriggerEnter(Collider other)
        {
            if (!other.gameObject.CompareTag("Water"))
            {
                return;
            }
            // Falling into water plays a splash sound and spawns the splash effect where the
            // character is.
            SoundManager.PlayEffect(SoundManager.e_Effects.Plouff, transform);
            GameObject fx = Instantiate(game.resourcesManager.FXFallInWater);
            fx.transform.position = transform.position;
        }

        public void DisplayFloatingText(string text, bool goRight = true)
        {
            // Floating text appears only for the user's character.
            if (!isThePlayer)
            {
                return;
            }
            TextMesh newText = Instantiate(game.resourcesManager.FXFloatingText).GetComponent<TextMesh>();
            newText.transform.position = transform.position;
            if (!goRight)
            {
                // When the text should not go right, its drift is shifted 4 units to the left.
                newText.GetComponent<Floating>().PositionDirection += Vector3.left * 4;
            }
            newText.text = text;
        }

        public void SetPseudo(string newPseudo)
        {
            playerPseudo.SetPseudo(newPseudo);
        }

        private void Shake(float shake)
        {
            // Running tweens on the model are completed first, so shakes do not stack on a partly
            // scaled model.
            _character.transform.DOKill(true);
            _character.transform.DOShakeScale(0.3f, shake, 3, 90f, true);
        }

        private void JumpForce(float force, Action callback = null)
        {
            // Killing tweens first stops an unfinished hop from fighting the new one.
            transform.DOKill();
            float jumpDuration = JumpDuration();
            // A single hop of height force back to the rest spot, lasting one JumpDuration.
            transform.DOLocalJump(_defPos, force, 1, jumpDuration).SetEase(Ease.Linear).OnComplete(delegate
            {
                status = Status.Resting;
                if (_doubleJump)
                {
                    if (game.mode == Game.Mode.Challenge)
                    {
                        game.menuChallenge.DoubleJump();
                    }
                    playerSlot.ToucheDoubleJump();
                    Shake(0.4f);
                }
                else
                {
                    if (game.mode == Game.Mode.Challenge)
                    {
                        game.menuChallenge.Jump();
                    }
                    playerSlot.ToucheJump();
                    Shake(0.2f);
                }

                // Only the user's character scores. For example, with a slot count of 5, 3 already
                // scored and a double jump, it gains (5 - 3) * 2 = 4 points. The scored count
                // advances even outside Challenge mode.
                if (isThePlayer && _beamNbTurn < playerSlot.beamNbTurn)
                {
                    int nbPoints = playerSlot.beamNbTurn - _beamNbTurn;
                    if (_doubleJump)
                    {
                        nbPoints *= 2;
                    }
                    if (game.mode == Game.Mode.Challenge)
                    {
                        game.menuChallenge.Points(nbPoints);
                    }
                    _beamNbTurn = playerSlot.beamNbTurn;
                }
                callback?.Invoke();
                // The queued tap is replayed after status is back to Resting, so it starts a fresh
                // hop.
                if (_willJump)
                {
                    _willJump = false;
                    Jump();
                }
                // This flag is cleared only after the queued jump has started, so that jump begins
                // as a single one.
                _doubleJump = false;
            });
        }

        public void Jump(Action callback = null)
        {
            if(status == Status.Resting)
            {
                playerAnimation.PlayStartJump();
                status = Status.Jumping;
                if (isThePlayer)
                {
                    SoundManager.PlayEffect(SoundManager.e_Effects.Jump, transform);
                }
                JumpForce(JUMP_POWER, callback);
            }
            else if(status == Status.Jumping)
            {
                // The first tap in the air upgrades the current jump. Its duration and landing
                // spot stay the same.
                if (_doubleJump == false)
                {
                    _doubleJump = true;
                    if (game.mode == Game.Mode.Challenge)
                    {
                        DisplayFloatingText(SUCCESS_WORDS[UnityEngine.Random.Range(0, SUCCESS_WORDS.Length)], UnityEngine.Random.Range(0, 2) == 0);
                    }
                    if (isThePlayer)
                    {
                        SoundManager.PlayDoubleJump(transform, _numCharacter);
                    }
                    Animation();
                }
                else
                {
                    // A third tap is held until the landing.
                    _willJump = true;
                }
            }
        }

        private void Animation()
        {
            _character.transform.DOKill(true);
            Vector3 targetRotation = _character.transform.localEulerAngles;
            // Picks one of six axis directions at random and spins the model a full circle about
            // it over one jump.
            switch (UnityEngine.Random.Range(0, 6))
            {
                case 0:
                    targetRotation += Vector3.up * 360;
                    break;
                case 1:
                    targetRotation += Vector3.down * 360;
                    break;
                case 2:
                    targetRotation += Vector3.forward * 360;
                    break;
                case 3:
                    targetRotation += Vector3.back * 360;
                    break;
                case 4:
                    targetRotation += Vector3.left * 360;
                    break;
                case 5:
                    targetRotation += Vector3.right * 360;
                    break;
            }
            _character.transform.DOLocalRotate(targetRotation, JumpDuration(), RotateMode.FastBeyond360);
        }

        private Color GetColor()
        {
            Renderer[] renderers = _character.GetComponentsInChildren<Renderer>();
            foreach (Renderer rend in renderers)
            {
                foreach (Material mat in rend.materials)
                {
                    // Only materials whose name starts with this prefix carry the tinted color.
                    // Black is returned when none match.
                    if (mat.name.StartsWith("_4"))
                    {
                        return mat.color;
                    }
                }
            }
            return Color.black;
        }

        private void ChangeColor(Color color)
        {
            Renderer[] renderers = _character.GetComponentsInChildren<Renderer>();
            foreach (Renderer rend in renderers)
            {
                foreach (Material mat in rend.materials)
                {
                    if (mat.name.StartsWith("_4"))
                    {
                        mat.color = color;
                    }
                }
            }
        }

        public void Touch()
        {
            // Touches are ignored during a flash, so the red tint is never saved as the color to
            // restore.
            if(_isTouch)
            {
                return;
            }
            if (!isThePlayer)
            {
                SoundManager.PlayEffect(SoundManager.e_Effects.FallingPlayer, transform);
            }
            _isTouch = true;
            Color color = GetColor();
            ChangeColor(Color.red);
            // The saved color comes back after 0.2 seconds.
            Utils.DelayCallback(0.2f, this, delegate
            {
                ChangeColor(color);
                _isTouch = false;
            });
        }

        public void Lose(bool left)
        {
            _character.transform.DOKill(true);
            transform.DOKill();

            status = Status.Dead;
            // When left is true, the character is thrown 1 to 10 units along its right direction,
            // otherwise the other way. The landing point is dropped to y = -3.5.
            Vector3 jumpPosition = (!left) ? (transform.position - transform.right * UnityEngine.Random.Range(1f, 10f)) : (transform.position + transform.right * UnityEngine.Random.Range(1f, 10f));
            jumpPosition.y = -3.5f;
            Touch();
            transform.DOLocalJump(jumpPosition, UnityEngine.Random.Range(1f, 5f), 1, UnityEngine.Random.Range(0.5f, 2f));
            // Other characters are destroyed once the 1-second turn ends. The user's character is
            // kept so it can be revived.
            transform.DOLocalRotate(transform.forward * 90f, 1f, RotateMode.Fast).OnComplete(delegate
            {
                if (isThePlayer == false)
                {
                    Destroy(gameObject);
                }
            });
        }

        public void Reset(bool character)
        {
            status = Status.Resting;
            _beamNbTurn = 0;
            // A jump killed by a fall never lands, so its double-jump and queued-tap flags are
            // cleared here.
            _doubleJump = false;
            _willJump = false;
            this.gameObject.SetActive(true);
            // Only the user's character rebuilds its model, using the number chosen in the
            // customization menu.
            if (character && isThePlayer)
            {
                ChangeCharacter(this.game.menuCustom.characters.GetNumCharacter());
            }
        }

        public void Revive()
        {
            Reset(false);
            // Reset(false) keeps the current model and only restores state and position.
            transform.position = _defPos;
        }

        public void ChangeCharacter(int num)
        {
            if(_character != null)
            {
                Destroy(_character);
            }
            _numCharacter = num;
            // The new model becomes a child of this object, raised 0.8 units and scaled by 1.5.
            _character = Instantiate(game.resourcesManager.characters[num], transform);
            _character.transform.localPosition = Vector3.up * 0.8f;
            _character.transform.localScale = Vector3.one * 1.5f;
            // Any camera inside the prefab is removed, so the model brings no camera of its own.
            if(_character.GetComponentInChildren<Camera>())
            {
                Destroy(_character.GetComponentInChildren<Camera>().gameObject);
            }
            // The animator must be found again, because it belongs to the new model.
            playerAnimation.SetAnimator();
        }

        public void ChangeAnimation()
        {
            playerAnimation.ForceAnimationChange();
            SoundManager.PlayEffect(SoundManager.e_Effects.ButtonClic, transform);
            Shake(0.4f);
        }
    }
}
