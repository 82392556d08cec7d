/*
 * A MaskableGraphic subclass, so it can be masked like other Unity UI elements. Its serialized
 * fields hold a ParticleSystem, a render mode, two float scales, a flag and a Mesh.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UiParticles
{
  public class UiParticles : MaskableGraphic
  {
    /// <summary>
    /// [SerializeField] lets the Inspector set these private fields and saves them with the
    /// component.
    /// </summary>
    [SerializeField]ParticleSystem m_ParticleSystem;
    [SerializeField]UiParticleRenderMode m_RenderMode;
    [SerializeField]float m_StretchedSpeedScale;
    [SerializeField]float m_StretchedLenghScale;
    [SerializeField]bool m_IgnoreTimescale;
    [SerializeField]Mesh m_RenderedMesh;
  }
}
