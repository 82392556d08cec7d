/*
 * Refreshes the level display every MenuGame.UPDATE_UI_TIME seconds. In challenge mode it shows
 * the challenge label and the current challenge number; otherwise it shows the level label and the
 * stored level.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SytaVex {
    public class LevelCounter : MonoBehaviour
    {
        public Text tNumLevel;
        public Text tLevel;

        public Game game;

        void Start () {
            InvokeRepeating("UpdateUI", 0, MenuGame.UPDATE_UI_TIME);
        }

        void UpdateUI(){

            if(game.mode == Game.Mode.Challenge){
                tLevel.text = "挑战.";
                tNumLevel.text = game.menuChallenge.numChallenge + "";
            } else {
                tLevel.text = "关卡";
                tNumLevel.text = DataManager.GetLevel() + "";   
            }
        }

    }
}
