// Stand-in for the Unity engine: Object, GameObject, Component, MonoBehaviour and Transform, written
// from what this project's scripts call. StandIn.Engine runs their messages, frames and triggers.
namespace UnityEngine {
  using System.Collections;
  using System.Collections.Generic;
  using StandIn;

#pragma warning disable 660, 661
  public class Object {
    internal bool destroyed;

    public virtual string name { get; set; }

    // A destroyed object reads as null, as in Unity.
    public static implicit operator bool(Object obj) {
      return !ReferenceEquals(obj, null) && !obj.destroyed;
    }

    public static bool operator ==(Object a, Object b) {
      if (!a || !b) {
        return !a && !b;
      }
      return ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) {
      return !(a == b);
    }

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object {
      // Only a GameObject is cloned: for a component original the cast gives null, where Unity
      // clones its owner and returns the matching component.
      GameObject clone = Engine.Clone(original as GameObject);
      clone.name = original.name + "(Clone)";
      clone.transform.parent = parent;
      clone.transform.position = position;
      clone.transform.rotation = rotation;
      Engine.Awaken(clone);
      return clone as T;
    }

    public static void Destroy(Object obj) {
      // A component reaches the engine as null here; Unity destroys just that component.
      Engine.Destroy(obj as GameObject);
    }

    public static T[] FindObjectsOfType<T>() where T : Object {
      return Engine.Live<T>().ToArray();
    }
  }
#pragma warning restore 660, 661

  public sealed class GameObject : Object {
    internal readonly List<Component> components = new List<Component>();
    internal bool prefab;
    internal bool doomed;
    private bool _active = true;

    public GameObject(string name) {
      this.name = name;
      transform = new Transform();
      attach(transform);
      Engine.objects.Add(this);
    }

    /// <summary>
    /// Any string is taken here; Unity throws for a tag that is not defined.
    /// </summary>
    public string tag { get; set; } = "Untagged";

    public Transform transform { get; private set; }

    public bool activeSelf {
      get { return _active; }
    }

    public bool activeInHierarchy {
      get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
    }

    // In the scene, not a prefab and not destroyed.
    internal bool live {
      get { return !destroyed && (transform.parent == null ? !prefab : transform.parent.gameObject.live); }
    }

    // Destroy was called on it or on a parent; it goes at the end of the frame.
    internal bool dying {
      get { return doomed || (transform.parent != null && transform.parent.gameObject.dying); }
    }

    /// <summary>
    /// Only the flag changes here; Unity also sends OnEnable or OnDisable, and Awake on first
    /// activation.
    /// </summary>
    public void SetActive(bool value) {
      _active = value;
    }

    internal void attach(Component component) {
      component.gameObject = this;
      components.Add(component);
    }

    public T AddComponent<T>() where T : Component {
      T component = (T)System.Activator.CreateInstance(typeof(T));
      attach(component);
      if (live && activeInHierarchy) {
        Engine.Send(component, "Awake");
      }
      return component;
    }

    public T GetComponent<T>() {
      foreach (Component component in components) {
        if (component is T found) {
          return found;
        }
      }
      return default(T);
    }

    /// <summary>
    /// Inactive objects can be returned and a name with slashes is not read as a path, both unlike
    /// Unity.
    /// </summary>
    public static GameObject Find(string name) {
      foreach (Transform transform in Engine.Live<Transform>()) {
        if (transform.name == name) {
          return transform.gameObject;
        }
      }
      return null;
    }
  }

  public class Component : Object {
    public GameObject gameObject { get; internal set; }

    public Transform transform {
      get { return gameObject.transform; }
    }

    public override string name {
      get { return gameObject.name; }
      set { gameObject.name = value; }
    }

    public T GetComponent<T>() {
      return gameObject.GetComponent<T>();
    }
  }

  public class MonoBehaviour : Component {
    internal bool awoken;
    internal bool started;
    internal readonly List<IEnumerator> routines = new List<IEnumerator>();

    // Runs to the first yield at once; the engine resumes it once a frame.
    public void StartCoroutine(IEnumerator routine) {
      if (routine.MoveNext()) {
        routines.Add(routine);
      }
    }

    public void StopAllCoroutines() {
      routines.Clear();
    }
  }

  public class Transform : Component {
    private Transform _parent;
    internal readonly List<Transform> children = new List<Transform>();

    public Vector3 localPosition { get; set; }

    public Quaternion localRotation { get; set; } = Quaternion.identity;

    public Vector3 localScale { get; set; } = Vector3.one;

    // Re-parenting keeps the local position, rotation and scale.
    public Transform parent {
      get { return _parent; }
      // Unity's parent setter keeps the world position instead.
      set {
        if (_parent != null) {
          _parent.children.Remove(this);
        }
        _parent = value;
        if (_parent != null) {
          _parent.children.Add(this);
        }
      }
    }

    public Vector3 position {
      get { return _parent == null ? localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition); }
      set { localPosition = _parent == null ? value : Vector3.Scale(Quaternion.Inverse(_parent.rotation) * (value - _parent.position), _parent.lossyScale.inverse); }
    }

    public Quaternion rotation {
      get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
      set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
    }

    internal Vector3 lossyScale {
      get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
    }

    public Transform Find(string name) {
      foreach (Transform child in children) {
        if (child.name == name) {
          return child;
        }
      }
      return null;
    }

    public Transform FindChild(string name) {
      return Find(name);
    }
  }
}
