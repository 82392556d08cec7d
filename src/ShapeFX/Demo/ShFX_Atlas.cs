/*
 * A MonoBehaviour that only stores Inspector-set references (a Camera, an Image, a Transform, two
 * Text fields), three boolean flags and an integer. It declares no methods.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ShapeFX.Demo
{
  public class ShFX_Atlas : MonoBehaviour 
  {
    public Camera noGroupCam;

    public Image               Fader;
    public Transform   TextEffectsRoot;
    public Text               TextPage;
    public Text         TextGroupModel;

    public bool includeInactiveGroups;
    public bool          playbackLoop;
    public bool     autoplayParticles;

    public int currentGroup;
  }
}
