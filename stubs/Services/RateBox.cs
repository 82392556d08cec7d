// Stand-in for PaperPlaneTools' RateBox: a plain stand-in for a rating prompt service that is not rebuilt; Show logs one line and shows nothing.
using UnityEngine;

namespace PaperPlaneTools
{
    public class RateBox
    {
        private static RateBox instance;

        public static RateBox Instance { get { return instance ?? (instance = new RateBox()); } }

        public void Show() { Debug.Log("RateBox: rating prompt requested (not shown)"); }
    }
}
