/*
 * A MonoBehaviour that only holds Inspector-set references to two Text fields, three Buttons and a
 * GameObject. It defines no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PaperPlaneTools
{
  public class AlertUnityUIAdapter : MonoBehaviour
  {
    public Text titleText;
    public Text messageText;

    public Button positiveButton;
    public Button neutralButton;
    public Button negativeButton;

    public GameObject dismissPanel;
  }
}
