/*
 * Pairs a title string with an Action handler; only the constructor sets them, and outside code
 * can read them but not change them.
 */
using System;
using UnityEngine;


namespace PaperPlaneTools
{
  public class AlertButton
  {
    public string Title { get; private set; }
    public Action Handler { get; private set; }

    public AlertButton(string title, Action handler)
    {
      this.Title = title;
      this.Handler = handler;
    }
  }
}
