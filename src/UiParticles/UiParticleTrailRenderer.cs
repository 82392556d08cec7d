/*
 * Declares a MaskableGraphic subclass that adds no members of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UiParticles
{
  public class UiParticleTrailRenderer : MaskableGraphic
  {
  }
}
