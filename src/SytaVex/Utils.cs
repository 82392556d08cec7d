/*
 * Static helpers for a Unity game: JSON parsing through JsonUtility and wrapper types, English
 * plurals and ordinal ranks, colour parsing, coroutine-delayed callbacks, child lookup by name,
 * and checks on the first touch. The methods share no state. The touch helpers act only on the
 * frame in which touch 0 begins.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace SytaVex
{
  public sealed class Utils
  {

    public static string[] PSEUDOS = { "亚莫", "伊恩", "卢卡", "阿皮", "若若", "水水", "冰冰", "马特", "秋玛", "蒂奇", "托尔", "拉基", "熊猫", "卡尔", "买提", "达克", "甘德", "女王", "度", "神月", "马虎", "盖得", "幽灵", "克瑞斯", "沙", "李默", "迈德" };

    public static float WIDTH = 1242;
    /// <summary>
    /// Set once, on the class's first use, from Screen.width at that moment. For example, a
    /// 621-pixel-wide screen gives 621 / 1242 = 0.5. Later changes to the resolution do not update
    /// it.
    /// </summary>
    public static float SCALE = Screen.width / WIDTH;

    public static int DEFAULT_PILLAR = -1;
    public static int DEFAULT_BEAM = -1;
    public static int DEFAULT_IA_CHARACTER = -1;
    public static int DEFAULT_BACKGROUND = -1;

    public static int MAP_SIZE = 11;
    public static T[] JsonToArray<T>(string str)
    {
      // JsonUtility cannot parse a top-level JSON array, so the text is wrapped as a data field:
      // "[1,2]" becomes {"data":[1,2]}, and the parsed data array is returned.
      return JsonUtility.FromJson<ObjectJson<T>>("{\"data\":" + str + "}").data;
    }
    public static T JsonToObject<T>(string str)
    {
      return JsonUtility.FromJson<T>(str);
    }

    public static T JsonToObjectWithData<T>(string str)
    {
      // Unlike JsonToArray, the input must already be an object with a data field, and only that
      // field's value is returned.
      return JsonUtility.FromJson<ObjectJsonObject<T>>(str).data;
    }
    public static string ToPlural(string word)
    {
      // Only a final lowercase 'y' changes: "city" gives "cities", and any other word just gains
      // "s". An empty string throws IndexOutOfRangeException.
      if (word[word.Length - 1] == 'y')
      {
        return word.Substring(0, word.Length - 1) + "ies";
      }

      return word + "s";
    }

    public static Color StringToColor(string str)
    {
      Color c;
      // Accepts HTML-style strings such as "#FF8800" or color names such as "red".
      ColorUtility.TryParseHtmlString(str, out c);
      return c;
    }
    public static void DelayCallback(float delay, MonoBehaviour mono, Action lambda)
    {
      // The lambda runs in a coroutine on mono after delay seconds of scaled time. If mono is
      // destroyed or its GameObject is deactivated first, the coroutine stops and the lambda is
      // never called.
      mono.StartCoroutine(_DelayPieceOfCode(delay, lambda));
    }
    private static IEnumerator _DelayPieceOfCode(float delay, Action lambda)
    {
      yield return new WaitForSeconds(delay);
      lambda();
    }

    /// <summary>
    /// Teens take "th": 1 gives "1st", 11 gives "11th", 112 gives "112th", 22 gives "22nd".
    /// </summary>
    public static string DisplayRanking(int rank)
    {
      string r = rank + "";
      // In C#, -1 % 10 is -1, so negative ranks never match these tests and get "th", as 0 does
      // ("0th").
      if (rank % 10 == 1 && rank % 100 != 11)
      {
        return r + "st";
      }
      if (rank % 10 == 2 && rank % 100 != 12)
      {
        return r + "nd";
      }
      if (rank % 10 == 3 && rank % 100 != 13)
      {
        return r + "rd";
      }
      return r + "th";
    }

    public static GameObject GetChildGameObjectByName(GameObject parent, string name)
    {
      // GetComponentsInChildren includes parent itself and, by default, only active objects. So
      // parent can be returned if its own name matches, and the first match in the returned order
      // wins.
      List<Transform> children = new List<Transform>(parent.GetComponentsInChildren<Transform>());

      foreach (Transform child in children)
      {
        if (child.name == name)
          return child.gameObject;
      }
      return null;
    }

    public static Vector3? GetInputTap()
    {
      // Mouse input is ignored. A finger that stays down returns null after its first frame, and
      // the Vector2 position becomes a Vector3 with z = 0.
      if (Input.touchCount > 0)
      {
        Touch touch = Input.GetTouch(0);
        if (touch.phase == TouchPhase.Began)
        {
          return touch.position;
        }
      }
      return null;
    }

    public static bool IsInputOverUI()
    {
      if (Input.touchCount > 0)
      {
        Touch touch = Input.GetTouch(0);
        if (touch.phase == TouchPhase.Began)
        {
          // EventSystem.current must exist, or this line throws NullReferenceException.
          PointerEventData pointerData = new PointerEventData(EventSystem.current);
          pointerData.position = new Vector2(touch.position.x, touch.position.y);

          List<RaycastResult> result = new List<RaycastResult>();
          EventSystem.current.RaycastAll(pointerData, result);
          if (result.Count > 0)
          {
            for (int i = 0; i < result.Count;)
            {
              if (result[0].gameObject.layer != 5) // layer 5 for UI
              {
                result.RemoveAt(i);
              }
              else
                i++;
            }
          }
          // True only when touch 0 began this frame and at least one raycast hit is left after the
          // layer loop.
          return result.Count > 0;
        }
      }
      return false;
    }
  }
}
