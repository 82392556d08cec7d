/*
 * Holds the game reference and a target object; Diamond.CheckBackDiamond scans its Diamond
 * children.
 */
using UnityEngine;

namespace SytaVex {
    public class Diamonds : MonoBehaviour
    {
        public Game game;
        public GameObject target;
    }
}
