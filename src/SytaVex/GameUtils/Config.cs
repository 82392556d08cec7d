/*
 * On Awake, logs an error if gameKey is empty or equals one fixed literal, and another if
 * isDevMode is set. It then stores SystemInfo.deviceUniqueIdentifier in deviceKey. Until Awake has
 * run, deviceKey stays null.
 */
using UnityEngine;

namespace SytaVex.GameUtils
{
  public class Config : MonoBehaviour
  {
    public string gameKey = "";

    public bool showCloseButton = true;
    public bool hideOnClickOutside;

    public bool isDevMode;

    public string deviceKey { get; set; }

    private void Awake()
    {
      if (gameKey == "" || gameKey == "8f3f33")
        Debug.LogError("[GAMEUTILS] key not set");
      if (isDevMode)
        Debug.LogError("[GAMEUTILS] is mode DEV");
      this.deviceKey = SystemInfo.deviceUniqueIdentifier;
    }
  }
}
