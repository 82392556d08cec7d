/*
 * Reads touch input for the user's character and turns the game status into motion. Each frame it
 * runs the diamond lap, the turns toward the diamond and menu headings and the jump tap, then
 * checks menu taps on the character. A collision with a beam ends the run through Lose. In the
 * diamond phase, turning to 90 degrees moves status from WillDiamonds to Diamonds. A held touch
 * then spins the center one full lap, and finishing sets Winning, which turns the character back
 * to 0.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace SytaVex
{
    public class PlayerController : MonoBehaviour
    {
        /// <summary>
        /// Heading in degrees about y for the diamond phase. SPEED_DIAMONDS is the lap speed in
        /// degrees per second.
        /// </summary>
        private static float ROTATION_DIAMONDS = 90f;
        private static float SPEED_DIAMONDS = 210f;
        private static float ROTATION_MENU = 180f;

        public Player player;
        public Game game;
        public GameObject centerPlayer;
        /// <summary>
        /// Lap progress in degrees, reset to 0 whenever the game is not in the diamond phase.
        /// </summary>
        private float _rotation;

        private void Update()
        {
            UpdateDiamondsMove();
            UpdateDiamondsRotation();
            UpdateMenuRotation();
            UpdateJump();

            UpdateTouchPlayer();
        }

        private void OnTriggerEnter(Collider other)
        {
            if (!other.gameObject.CompareTag("Beam"))
            {
                return;
            }
            // The beam's left flag picks the side the character is thrown to.
            Lose(other.GetComponent<Beam>().left);
        }

        private void UpdateTouchPlayer()
        {
            if (game.status != Game.Status.Menu)
            {
                return;
            }

            Vector3? position = Utils.GetInputTap();
            
            if (position == null)
            {
                return;
            }

            Vector3 mousePos = position.Value;
            // A depth of 10 gives ScreenToWorldPoint a point in front of the camera for the ray to
            // aim at.
            mousePos.z = 10;
            RayCastPlayer(mousePos);
            return;
        }
        
        private void RayCastPlayer(Vector3 screenSpace)
        {
            Vector3 start = game.cam.cam.transform.position;
            Vector3 destination = game.cam.cam.ScreenToWorldPoint(screenSpace);
            Vector3 offset = destination - start;
    
            // Only colliders on layer 9 are hit, up to 20 units away.
            if(Physics.Raycast(start, offset.normalized,out RaycastHit hit, 20f, 1 << 9))
            {
                if(hit.collider.gameObject.tag == "Player")
                {
                    game.player.ChangeAnimation();
                }
            }
        }

        private void Lose(bool left)
        {
            // Only the first hit during play counts. Hits while dead or after play has ended are
            // ignored.
            if (player.status == Player.Status.Dead || game.status != Game.Status.Playing)
            {
                return;
            }
            player.Lose(left);
            game.status = Game.Status.Losing;
            game.backGroundEffect.DisplayBackGroundColor(BackGroundEffect.DIE_COLOR);
        }

        private bool CanDiamondsMove()
        {
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                // A touch counts as held while it begins, moves or stays still, but not once it
                // has ended or been canceled.
                if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                {
                    return true;
                }
            }
            return false;
        }

        private void UpdateDiamondsMove()
        {
            if (game.status == Game.Status.Diamonds)
            {
                // The lap moves only while a touch is held and the turn to 90 degrees is finished.
                // The angle read back from the rotation can carry a tiny float error, so it is
                // compared approximately.
                if (!CanDiamondsMove() || transform.position.y != 0 || !Mathf.Approximately(transform.localEulerAngles.y, ROTATION_DIAMONDS))
                {
                    return;
                }
                // At 210 degrees per second, a full 360-degree lap takes about 1.7 seconds of held
                // touch.
                _rotation += Time.deltaTime * SPEED_DIAMONDS;
                if (_rotation >= 360)
                {
                    // Clamped so the center stops exactly one lap round.
                    _rotation = 360;
                    game.status = Game.Status.Winning;
                    player.playerAnimation.StopWalking();
                }
                // The down vector turns the center toward negative y angles.
                centerPlayer.transform.localEulerAngles = Vector3.down * _rotation;
            }else
            {
                _rotation = 0;
            }
        }

        private void UpdateDiamondsRotation()
        {
            // Turns happen only on the ground, never mid-jump.
            if (transform.position.y != 0)
            {
                return;
            }
            // 90 * 4 = 360 degrees per second.
            float step = Time.deltaTime * ROTATION_DIAMONDS * 4;
            Vector3 rotation = transform.localEulerAngles;
            if (game.status == Game.Status.WillDiamonds)
            {
                Vector3 target = Vector3.up * ROTATION_DIAMONDS;
                transform.localEulerAngles = Vector3.MoveTowards(rotation, target, step);
                // MoveTowards lands exactly on the target once it is within one step, so exact
                // equality is reached.
                if (transform.localEulerAngles == target)
                {
                    game.status = Game.Status.Diamonds;
                }
            }
            else if (game.status == Game.Status.Winning)
            {
                transform.localEulerAngles = Vector3.MoveTowards(rotation, Vector3.zero, step);
            }
        }

        private void UpdateMenuRotation()
        {
            float step = Time.deltaTime * 360;
            Vector3 rotation = transform.localEulerAngles;
            if (game.status == Game.Status.Menu || game.status == Game.Status.MenuCustom || game.status == Game.Status.MenuChallenges)
            {
                // In the menus the character turns to 180 degrees, and WillPlaying turns it back
                // to 0, both at 360 degrees per second.
                transform.localEulerAngles = Vector3.MoveTowards(rotation, Vector3.up * ROTATION_MENU, step);
            }
            else if (game.status == Game.Status.WillPlaying)
            {
                transform.localEulerAngles = Vector3.MoveTowards(rotation, Vector3.zero, step);
            }
        }

        private void UpdateJump()
        {
            // Only the frame in which a touch begins triggers a jump, so holding a touch does not
            // repeat it.
            if (game.status != Game.Status.Playing || Input.touchCount <= 0 || Input.GetTouch(0).phase != TouchPhase.Began)
            {
                return;
            }
            player.Jump();
        }
    }
}
