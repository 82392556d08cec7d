/*
 * A MonoBehaviour that has one Inspector-set Text field and no methods.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PaperPlaneTools
{
  public class RateBoxDemoScript : MonoBehaviour
  {
    public Text infoText;
  }
}
