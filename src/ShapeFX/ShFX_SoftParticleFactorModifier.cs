/*
 * A MonoBehaviour that exposes a single float in the Inspector and declares no methods.
 */
using UnityEngine;

namespace ShapeFX
{
  public class ShFX_SoftParticleFactorModifier : MonoBehaviour
  {
    public float SoftParticleFactor;
  }
}
