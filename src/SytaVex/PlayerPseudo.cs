/*
 * Keeps a character's name label turned to match the main camera's pitch and yaw.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SytaVex {
    public class PlayerPseudo : MonoBehaviour
    {
        public Text pseudoText;

        /// <summary>
        /// LateUpdate runs after every Update call, so the label follows camera moves made in them.
        /// </summary>
        private void LateUpdate()
        {
            Vector3 rotation;
            rotation.z = 0;
            rotation.x = Camera.main.transform.eulerAngles.x;
            rotation.y = Camera.main.transform.eulerAngles.y;
            this.transform.eulerAngles = rotation;
        }
        
        public void SetPseudo(string pseudo)
        {
            pseudoText.text = pseudo;
        }
    }
}
