/*
 * Declares a public class that has no fields, properties or methods.
 */
using UnityEngine;

namespace PaperPlaneTools
{
  public class AlertIOSOptions
  {
  }
}
