/*
 * Declares an internal class, visible only within its assembly, with no members.
 */
using UnityEngine;

namespace UiParticles
{
  internal class SetPropertyUtility
  {
  }
}
