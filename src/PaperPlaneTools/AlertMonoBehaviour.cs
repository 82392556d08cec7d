/*
 * Declares a MonoBehaviour subclass with no fields or methods of its own.
 */
using UnityEngine;

namespace PaperPlaneTools
{
  public class AlertMonoBehaviour : MonoBehaviour
  {
  }
}
