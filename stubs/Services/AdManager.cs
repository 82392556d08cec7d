// Stand-in for the game's ad service (SytaVex.AdManager): a plain stand-in for an ad service that is not rebuilt; ShowAD logs one line and shows nothing.
using UnityEngine;

namespace SytaVex
{
    public class AdManager
    {
        private static AdManager instance;

        public static AdManager Instance { get { return instance ?? (instance = new AdManager()); } }

        public void ShowAD() { Debug.Log("AdManager: ad requested (not shown)"); }
    }
}
