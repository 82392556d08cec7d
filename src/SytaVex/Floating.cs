using DG.Tweening;
using UnityEngine;

namespace SytaVex {
    /// <summary>
    /// Floating text effect: carries its object along PositionDirection, then removes it.
    /// </summary>
    public class Floating : MonoBehaviour
    {
        private static float DURATION = 1f;

        public Vector3 PositionDirection = new Vector3(2, 4, 0);

        void Start()
        {
            transform.DOMove(transform.position + PositionDirection, DURATION).OnComplete(() => {
                Destroy(gameObject);
            });
        }
    }
}
