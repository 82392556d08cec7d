/*
 * Declares a MonoBehaviour subclass that has no fields or methods.
 */
using UnityEngine;

namespace ShapeFX
{
  public class ShFX_Variants : MonoBehaviour
  {
  }
}
