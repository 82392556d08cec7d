/*
 * A MonoBehaviour that only holds serialized settings: a linked ParticleSystem, flags, timing and
 * fade floats, an AnimationCurve, a Gradient and a Color. It declares no methods that read them.
 */
using UnityEngine;

namespace ShapeFX
{
  public class ShFX_EffectLight : MonoBehaviour
  {
    public ParticleSystem linkedEffect;
    public bool playOnEnable;
    public bool autoPlayFromParticleSystem;
    public float delay;
    public float duration;
    public float playbackSpeed;
    public bool loop;
    public float fadeIn;
    public float fadeOut;
    public float peakIntensity;
    public AnimationCurve intensityCurve;
    public bool useColorGradient;
    public Gradient colorGradient;
    public bool colorFromParticleSystem;

    public Color cachedColor;
  }
}
