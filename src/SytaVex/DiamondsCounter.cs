/*
 * Polls the stored diamond total every MenuGame.UPDATE_UI_TIME seconds and writes it into the text
 * field.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SytaVex {
    public class DiamondsCounter : MonoBehaviour
    {
        public Text tDiamons;

        private void Start(){
            InvokeRepeating("UpdateUI", 0, MenuGame.UPDATE_UI_TIME);
        }

        private void UpdateUI(){
            tDiamons.text = DataManager.GetDiamonds().ToString();
        }
    }
}
