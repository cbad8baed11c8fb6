namespace miritra.doll {
  using UnityEngine;

  public static class Util {
    /// <summary>
    /// Draws an index at random with the given weights, e.g. 70/15/10/5 gives 0 seven times in ten.
    /// </summary>
    public static int probability(float[] weights) {
      float total = 0;
      foreach (float weight in weights) {
        total += weight;
      }

      float value = Random.Range(0f, total);
      for (int i = 0; i < weights.Length - 1; i++) {
        if (value < weights[i]) {
          return i;
        }
        value -= weights[i];
      }
      return weights.Length - 1;
    }

    /// <summary>
    /// Heading of a direction in degrees, counter-clockwise from the x axis; zero for no direction.
    /// </summary>
    public static float angle2D(Vector3 direction) {
      return Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
    }

    public static GameObject FindJoyStick() {
      return GameObject.Find("JoyStick");
    }

    public static GameObject FindShootButton() {
      return GameObject.Find("ShootButton");
    }

    public static GameObject FindSpeedupButton() {
      return GameObject.Find("SpeedupButton");
    }

    public static GameObject FindEnergyProgress() {
      return GameObject.Find("EnergyProgress");
    }
  }
}
