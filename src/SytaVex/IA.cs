/*
 * Controls an opponent player. Awake draws a jump budget whose upper bound rises with the player's
 * level, using the config's IAJson tiers. Each frame the opponent checks the centre's beams and
 * jumps when one is just ahead of its slot, spending part of the budget, so it eventually stops
 * jumping and a beam eliminates it. During a revive it jumps freely without spending.
 */
using UnityEngine;

namespace SytaVex {
    /// <summary>
    /// Config tiers: each field is the maximum jump budget from that level upward.
    /// </summary>
    [System.Serializable]
    public class IAJson{
        public int level0 = 8;
        public int level3 = 10;
        public int level10 = 12;
        public int level30 = 14;
        
        public int level50 = 15;
        
        public int level100 = 16;
        public int level150 = 17;
        public int level200 = 18;
    }

    public class IA : MonoBehaviour
    {
        public Player player;
        public float _nbJump;

        public Game game { get; set; }

        void Awake ()
        {
            player = GetComponent<Player>();

            // Picks the highest tier the level reaches, so level 12 uses level10.
            int nbJump = DataManager.GetConfig().ia.level0;
            
            if(DataManager.GetLevel() >= 200)
                nbJump = DataManager.GetConfig().ia.level200;
            else if(DataManager.GetLevel() >= 150)
                nbJump = DataManager.GetConfig().ia.level150;
            else if(DataManager.GetLevel() >= 100)
                nbJump = DataManager.GetConfig().ia.level100;
            else if(DataManager.GetLevel() >= 50)
                nbJump = DataManager.GetConfig().ia.level50;
            else if(DataManager.GetLevel() >= 30)
                nbJump = DataManager.GetConfig().ia.level30;
            else if(DataManager.GetLevel() >= 10)
                nbJump = DataManager.GetConfig().ia.level10;
            else if(DataManager.GetLevel() >= 3)
                nbJump = DataManager.GetConfig().ia.level3;

            // The integer Range excludes its max, hence the +1: a bound of 12 gives 0 to 12
            // inclusive.
            _nbJump = Random.Range(0, nbJump + 1);
        }

        void Start()
        {
            player.ChangeCharacter(Characters.GetRandomCharactersIndex());
        }

        void OnTriggerEnter(Collider other){
            if(player.status == Player.Status.Dead)
                return;

            if(!other.gameObject.CompareTag("Beam"))
                return;

            // Beams eliminate an opponent only during Playing, Losing or Revive.
            if(game.status != Game.Status.Playing && game.status != Game.Status.Losing && game.status != Game.Status.Revive)
                return;

            player.Lose(other.GetComponent<Beam>().left);
        }

        /// <summary>
        /// During Playing or Losing a jump needs remaining budget; during Revive it is always
        /// allowed.
        /// </summary>
        bool CanJump(){
            
            return  game.status == Game.Status.Revive || (
                    ((player.game.status == Game.Status.Playing || game.status == Game.Status.Losing) && _nbJump > 0.0f));
        }

        void Update()
        {
            UpdateJump();
        }

        void UpdateJump(){

            if(!CanJump())
                return;

            Beam[] beams = game.center.GetBeams();

            foreach(Beam b in beams){

                // Angle from the beam to this slot in the beam's direction of travel, reversed for
                // left-moving beams and wrapped by adding 360 and taking the remainder.
                float beamAngle = player.playerSlot.angle - b.transform.eulerAngles.y;
                if(b.left) beamAngle = b.transform.eulerAngles.y - player.playerSlot.angle;
                float angle = (beamAngle + 360.0f) % 360.0f;
                
                // Jumps only when resting and the beam lies within the anticipation window ahead;
                // an angle of exactly 0 does not trigger a jump.
                if(player.status == Player.Status.Resting && angle < AngleAnticipation() && angle > 0.0f){
                    int nbBeams = game.center.GetBeams().Length;

                    if(game.status != Game.Status.Revive){
                        // More beams cost less per jump (1, 0.75 or 0.5, and 0.34 for four or
                        // more), so the budget covers more jumps when beams come often.
                        switch (nbBeams)
                        {
                            case 1:
                                _nbJump -= 1;
                            break;

                            case 2:
                                _nbJump -= 0.75f;
                            break;

                            case 3:
                                _nbJump -= 0.5f;
                            break;

                            default:
                                _nbJump -= 0.34f;
                            break;
                        }
                    }

                    player.Jump();

                    // There is a one-in-three chance of a second jump after two thirds of the jump
                    // duration, give or take 0.1 s.
                    if(Random.Range(0, 3) == 0)
                        Utils.DelayCallback(player.JumpDuration() / 1.5f + Random.Range(-0.1f, 0.1f), this, () => {
                            player.Jump();
                        });

                    // At most one beam triggers a jump per frame.
                    return;
                }
                

                
            }

            
        }

        /// <summary>
        /// The window is three quarters of the angular gap between player slots.
        /// </summary>
        private float AngleAnticipation(){
            return Center.DEGREE / Center.NB_PLAYERS * 0.75f;
        }
    }
}
