/*
 * Abstract base for analytics providers: subclasses implement app quit and pause hooks plus event
 * and screen logging, while Initialize sets a shared flag only once.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class IAnalyticsProvider_Controller {
    public bool initialized = false;

    public virtual void Initialize()
    {
      // Repeat calls return early, leaving the flag already set.
      if( initialized ) return;

      initialized = true;
    }

    public abstract void OnApplicationQuitEvent();

    public abstract void OnApplicationPauseEvent (bool didPause);

    public abstract void LogEvent (string eventName);

    public abstract void LogEvent (string eventName, System.Collections.Generic.Dictionary<string, string> eventDictionary);

    public abstract void LogScreen (string screenName);
}
