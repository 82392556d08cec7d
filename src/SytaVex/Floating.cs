using DG.Tweening;
using UnityEngine;

namespace SytaVex {
    /// <summary>
    /// Floating text effect: carries its object along PositionDirection, then removes it.
    /// </summary>
    public class Floating : MonoBehaviour
    {
        public Vector3 PositionDirection = new Vector3(2, 4, 0);
        public float duration = 1f;

        void Start()
        {
            transform.DOMove(transform.position + PositionDirection, duration).OnComplete(() => {
                Destroy(gameObject);
            });
        }
    }
}
