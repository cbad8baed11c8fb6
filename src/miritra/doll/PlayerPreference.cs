namespace miritra.doll {
  using UnityEngine;

  /// <summary>
  /// The player's saved choices, such as the skin id ("Skin") and name ("PlayerName").
  /// </summary>
  public static class PlayerPreference {
    public static int GetInt(string key, int defaultValue) {
      return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static string GetString(string key, string defaultValue) {
      return PlayerPrefs.GetString(key, defaultValue);
    }
  }
}
