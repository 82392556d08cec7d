/*
 * Declares a plain public class that has no members of its own.
 */
using UnityEngine;

namespace PaperPlaneTools
{
  public class AlertAndroidAdapter
  {
  }
}
