// Stand-in for the Unity engine: its math (Vector2, Vector3, Quaternion, Mathf), Color, Random,
// Time, Debug, SerializeField and PlayerPrefs (kept in memory), as Unity defines them.
namespace UnityEngine {
  using System.Collections.Generic;
  using System.Globalization;

  public struct Vector2 {
    public float x;
    public float y;

    public Vector2(float x, float y) {
      this.x = x;
      this.y = y;
    }

    public static implicit operator Vector3(Vector2 v) {
      return new Vector3(v.x, v.y, 0);
    }

    public static implicit operator Vector2(Vector3 v) {
      return new Vector2(v.x, v.y);
    }
  }

  public struct Vector3 {
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z) {
      this.x = x;
      this.y = y;
      this.z = z;
    }

    public static Vector3 zero {
      get { return new Vector3(0, 0, 0); }
    }

    public static Vector3 one {
      get { return new Vector3(1, 1, 1); }
    }

    public static Vector3 up {
      get { return new Vector3(0, 1, 0); }
    }

    public static Vector3 forward {
      get { return new Vector3(0, 0, 1); }
    }

    public float magnitude {
      get { return (float)System.Math.Sqrt(x * x + y * y + z * z); }
    }

    public Vector3 normalized {
      get {
        float length = magnitude;
        return length > 1E-05f ? this / length : zero;
      }
    }

    internal Vector3 inverse {
      get { return new Vector3(1 / x, 1 / y, 1 / z); }
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) {
      return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public static Vector3 operator -(Vector3 a, Vector3 b) {
      return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public static Vector3 operator -(Vector3 a) {
      return new Vector3(-a.x, -a.y, -a.z);
    }

    public static Vector3 operator *(Vector3 a, float d) {
      return new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public static Vector3 operator /(Vector3 a, float d) {
      return new Vector3(a.x / d, a.y / d, a.z / d);
    }

    public static Vector3 Scale(Vector3 a, Vector3 b) {
      return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    }

    public static float Distance(Vector3 a, Vector3 b) {
      return (a - b).magnitude;
    }

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
      Vector3 toTarget = target - current;
      float distance = toTarget.magnitude;
      if (distance <= maxDistanceDelta || distance == 0) {
        return target;
      }
      return current + toTarget / distance * maxDistanceDelta;
    }

    // Turns the direction and interpolates the length, as Unity's Slerp of vectors does.
    public static Vector3 Slerp(Vector3 a, Vector3 b, float t) {
      t = Mathf.Clamp01(t);
      float lengthA = a.magnitude;
      float lengthB = b.magnitude;
      if (lengthA == 0 || lengthB == 0) {
        return a + (b - a) * t;
      }
      Vector3 from = a / lengthA;
      Vector3 to = b / lengthB;
      float dot = Mathf.Clamp(from.x * to.x + from.y * to.y + from.z * to.z, -1f, 1f);
      float angle = (float)System.Math.Acos(dot) * t;
      Vector3 normal = (to - from * dot).normalized;
      Vector3 direction = from * (float)System.Math.Cos(angle) + normal * (float)System.Math.Sin(angle);
      return direction * (lengthA + (lengthB - lengthA) * t);
    }

    public override string ToString() {
      return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }
  }

  public struct Quaternion {
    public float x;
    public float y;
    public float z;
    public float w;

    public Quaternion(float x, float y, float z, float w) {
      this.x = x;
      this.y = y;
      this.z = z;
      this.w = w;
    }

    public static Quaternion identity {
      get { return new Quaternion(0, 0, 0, 1); }
    }

    public static Quaternion AngleAxis(float angle, Vector3 axis) {
      axis = axis.normalized;
      double half = angle * Mathf.Deg2Rad * 0.5;
      float sin = (float)System.Math.Sin(half);
      return new Quaternion(axis.x * sin, axis.y * sin, axis.z * sin, (float)System.Math.Cos(half));
    }

    // Unity turns about z, then x, then y.
    public static Quaternion Euler(Vector3 euler) {
      return AngleAxis(euler.y, Vector3.up) * AngleAxis(euler.x, new Vector3(1, 0, 0)) * AngleAxis(euler.z, Vector3.forward);
    }

    internal static Quaternion Inverse(Quaternion q) {
      return new Quaternion(-q.x, -q.y, -q.z, q.w);
    }

    public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
      t = Mathf.Clamp01(t);
      float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
      if (dot < 0) {
        b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
        dot = -dot;
      }
      float wa = 1 - t;
      float wb = t;
      if (dot < 0.9995f) {
        double angle = System.Math.Acos(dot);
        double sin = System.Math.Sin(angle);
        wa = (float)(System.Math.Sin((1 - t) * angle) / sin);
        wb = (float)(System.Math.Sin(t * angle) / sin);
      }
      Quaternion q = new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
      float length = (float)System.Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
      return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) {
      return new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
        a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public static Vector3 operator *(Quaternion q, Vector3 v) {
      Vector3 u = new Vector3(q.x, q.y, q.z);
      Vector3 t = cross(u, v) * 2;
      return v + t * q.w + cross(u, t);
    }

    private static Vector3 cross(Vector3 a, Vector3 b) {
      return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }
  }

  public static class Mathf {
    public const float Deg2Rad = (float)(System.Math.PI / 180);
    public const float Rad2Deg = (float)(180 / System.Math.PI);

    public static float Clamp(float value, float min, float max) {
      return value < min ? min : (value > max ? max : value);
    }

    public static float Clamp01(float value) {
      return Clamp(value, 0f, 1f);
    }

    public static float Floor(float f) {
      return (float)System.Math.Floor(f);
    }

    public static float Abs(float f) {
      return System.Math.Abs(f);
    }

    public static float Min(float a, float b) {
      return a < b ? a : b;
    }

    public static int Min(int a, int b) {
      return a < b ? a : b;
    }

    public static float Max(float a, float b) {
      return a > b ? a : b;
    }

    public static float Atan2(float y, float x) {
      return (float)System.Math.Atan2(y, x);
    }
  }

  public struct Color {
    public float r;
    public float g;
    public float b;
    public float a;

    public Color(float r, float g, float b, float a) {
      this.r = r;
      this.g = g;
      this.b = b;
      this.a = a;
    }

    public static Color black {
      get { return new Color(0, 0, 0, 1); }
    }

    public static Color white {
      get { return new Color(1, 1, 1, 1); }
    }

    public static Color grey {
      get { return new Color(0.5f, 0.5f, 0.5f, 1); }
    }
  }

  public struct Color32 {
    public byte r;
    public byte g;
    public byte b;
    public byte a;

    public Color32(byte r, byte g, byte b, byte a) {
      this.r = r;
      this.g = g;
      this.b = b;
      this.a = a;
    }

    public static implicit operator Color(Color32 c) {
      return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }
  }

  public static class Random {
    private static System.Random _random = new System.Random();

    public static void InitState(int seed) {
      // This uses System.Random, so a given seed yields a different sequence from Unity's
      // generator.
      _random = new System.Random(seed);
    }

    public static float value {
      get { return (float)_random.NextDouble(); }
    }

    /// <summary>
    /// NextDouble is below 1, so max is never returned. Unity's float Range can return max.
    /// </summary>
    public static float Range(float min, float max) {
      return min + (max - min) * value;
    }

    public static Vector2 insideUnitCircle {
      get {
        while (true) {
          Vector2 point = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
          if (point.x * point.x + point.y * point.y <= 1) {
            return point;
          }
        }
      }
    }
  }

  public static class Time {
    public static float deltaTime { get; internal set; }

    public static float unscaledDeltaTime { get; internal set; }
  }

  public static class Debug {
    public static void LogFormat(string format, params object[] args) {
      System.Console.WriteLine(format, args);
    }
  }

  [System.AttributeUsage(System.AttributeTargets.Field)]
  public sealed class SerializeField : System.Attribute {
  }

  public static class PlayerPrefs {
    private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

    public static int GetInt(string key, int defaultValue) {
      return _values.TryGetValue(key, out object value) ? (int)value : defaultValue;
    }

    public static string GetString(string key, string defaultValue) {
      return _values.TryGetValue(key, out object value) ? (string)value : defaultValue;
    }

    public static void SetInt(string key, int value) {
      _values[key] = value;
    }

    public static void SetString(string key, string value) {
      _values[key] = value;
    }

    public static void DeleteAll() {
      _values.Clear();
    }
  }
}
