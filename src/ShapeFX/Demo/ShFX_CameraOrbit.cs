/*
 * A MonoBehaviour that stores a Camera, a pivot position and six float settings, all set in the
 * Inspector. It declares no methods.
 */
using UnityEngine;

namespace ShapeFX.Demo
{
  public class ShFX_CameraOrbit : MonoBehaviour 
  {
    public Camera           Cam;
    public Vector3   PivotPosition;
    public float        OrbitStrg;
    public float       OrbitClamp;
    public float         ZoomStrg;
    public float        ZoomClamp;
    public float         ZoomDist;
    public float      Decceleration;
  }
}
