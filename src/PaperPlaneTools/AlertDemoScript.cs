/*
 * A MonoBehaviour whose only member is a GameObject reference set in the Inspector.
 */
using UnityEngine;

namespace PaperPlaneTools
{
  public class AlertDemoScript : MonoBehaviour
  {
    public GameObject alertNativeWindow;
  }
}
