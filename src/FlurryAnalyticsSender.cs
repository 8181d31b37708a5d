using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands the buttons' events to the Flurry analytics service. It is the instance only while its
/// object is enabled, which NeatPluginLocal does on devices that are not for testing.
/// </summary>
public class FlurryAnalyticsSender : MonoBehaviour
{
  public static FlurryAnalyticsSender instance;

  void OnEnable()
  {
    instance = this;
  }

  void OnDisable()
  {
    if (instance == this)
    {
      instance = null;
    }
  }

  /// <summary>
  /// Pairs each key with the value at its index; a key without a value is left out.
  /// </summary>
  public void LogEvent(string eventId, List<string> keys, List<string> values)
  {
    Dictionary<string, string> parameters = new Dictionary<string, string>();
    for (int i = 0; i < keys.Count && i < values.Count; i++)
    {
      parameters[keys[i]] = values[i];
    }
    FlurryAnalytics.LogEvent(eventId, parameters);
  }
}
