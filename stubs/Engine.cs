// Stand-in for the Unity engine's player loop: runs the scripts' messages, frames, coroutines and
// 2D triggers, makes prefabs and clones them. The start and the tests play the engine through it.
namespace StandIn {
  using System.Collections;
  using System.Collections.Generic;
  using System.Reflection;
  using UnityEngine;

  public static class Engine {
    internal static readonly List<GameObject> objects = new List<GameObject>();
    private static readonly List<GameObject> _doomed = new List<GameObject>();
    private static HashSet<(Collider2D, Collider2D)> _touching = new HashSet<(Collider2D, Collider2D)>();

    // Empties the scene, as loading a new one does.
    public static void Reset() {
      objects.Clear();
      _doomed.Clear();
      _touching.Clear();
    }

    // A prefab object: it and the children put under it get no messages and no triggers until
    // Instantiate copies them into the scene.
    public static GameObject Prefab(string name) {
      GameObject prefab = new GameObject(name);
      prefab.prefab = true;
      return prefab;
    }

    // One frame: Start for the new, Update, coroutines, triggers, then the frame's destroys.
    public static void Step(float deltaTime) {
      Time.deltaTime = Time.unscaledDeltaTime = deltaTime;
      List<MonoBehaviour> behaviours = Live<MonoBehaviour>();
      foreach (MonoBehaviour behaviour in behaviours) {
        if (!behaviour.started && running(behaviour)) {
          if (!behaviour.awoken) {
            Send(behaviour, "Awake");
          }
          behaviour.started = true;
          Send(behaviour, "Start");
        }
      }
      foreach (MonoBehaviour behaviour in behaviours) {
        if (running(behaviour)) {
          Send(behaviour, "Update");
        }
      }
      foreach (MonoBehaviour behaviour in behaviours) {
        foreach (IEnumerator routine in behaviour.routines.ToArray()) {
          // The value a routine yields is never read, so each routine advances once per frame.
          // Unlike Unity, a WaitForSeconds does not delay it here.
          if (running(behaviour) && behaviour.routines.Contains(routine) && !routine.MoveNext()) {
            behaviour.routines.Remove(routine);
          }
        }
      }
      trigger();
      while (_doomed.Count > 0) {
        GameObject gameObject = _doomed[0];
        _doomed.RemoveAt(0);
        remove(gameObject);
      }
    }

    private static bool running(MonoBehaviour behaviour) {
      return behaviour && behaviour.gameObject.activeInHierarchy;
    }

    // Sends OnTriggerEnter2D both ways for each pair of colliders that began to overlap.
    private static void trigger() {
      List<Collider2D> colliders = Live<Collider2D>();
      HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
      List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
      for (int i = 0; i < colliders.Count; i++) {
        for (int j = i + 1; j < colliders.Count; j++) {
          (Collider2D, Collider2D) pair = (colliders[i], colliders[j]);
          // Any two overlapping colliders count here. Unity sends OnTriggerEnter2D only when one
          // of them is a trigger and a Rigidbody2D is involved.
          if (colliders[i].Meets(colliders[j].transform.position, colliders[j].reach)) {
            touching.Add(pair);
            if (!_touching.Contains(pair)) {
              entered.Add(pair);
            }
          }
        }
      }
      _touching = touching;
      foreach ((Collider2D a, Collider2D b) in entered) {
        if (!a.gameObject.dying && !b.gameObject.dying) {
          tell(a.gameObject, b);
          tell(b.gameObject, a);
        }
      }
    }

    private static void tell(GameObject gameObject, Collider2D other) {
      foreach (Component component in gameObject.components.ToArray()) {
        Send(component, "OnTriggerEnter2D", other);
      }
    }

    // Calls a message method by name, whatever its access, on the most derived class declaring it.
    internal static void Send(Component component, string message, params object[] args) {
      if (!(component is MonoBehaviour behaviour)) {
        return;
      }
      if (message == "Awake") {
        behaviour.awoken = true;
      }
      for (System.Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType) {
        MethodInfo method = type.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (method != null) {
          method.Invoke(behaviour, args);
          return;
        }
      }
    }

    internal static List<T> Live<T>() {
      List<T> found = new List<T>();
      foreach (GameObject gameObject in objects) {
        if (gameObject.live && gameObject.activeInHierarchy) {
          foreach (Component component in gameObject.components) {
            if (component is T match) {
              found.Add(match);
            }
          }
        }
      }
      return found;
    }

    internal static void Awaken(GameObject gameObject) {
      if (!gameObject.activeInHierarchy) {
        return;
      }
      foreach (Component component in gameObject.components.ToArray()) {
        Send(component, "Awake");
      }
      foreach (Transform child in gameObject.transform.children.ToArray()) {
        Awaken(child.gameObject);
      }
    }

    internal static void Destroy(GameObject gameObject) {
      if (gameObject && !gameObject.dying) {
        gameObject.doomed = true;
        _doomed.Add(gameObject);
      }
    }

    private static void remove(GameObject gameObject) {
      if (gameObject.destroyed) {
        return;
      }
      foreach (Component component in gameObject.components.ToArray()) {
        if (component is MonoBehaviour behaviour && behaviour.awoken) {
          Send(behaviour, "OnDestroy");
        }
        component.destroyed = true;
      }
      gameObject.destroyed = true;
      foreach (Transform child in gameObject.transform.children.ToArray()) {
        remove(child.gameObject);
      }
      gameObject.transform.parent = null;
      objects.Remove(gameObject);
    }

    // Copies the hierarchy with its components' fields; a reference into the copied hierarchy
    // points at its copy.
    internal static GameObject Clone(GameObject original) {
      Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
      GameObject clone = copy(original, copies);
      foreach (KeyValuePair<Object, Object> pair in copies) {
        if (pair.Key is GameObject || pair.Key is Transform) {
          continue;
        }
        // Every declared field, private or not, is copied. Unity's Instantiate copies only
        // serialized fields and leaves the rest at their defaults.
        for (System.Type type = pair.Key.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType) {
          foreach (FieldInfo field in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
            object value = field.GetValue(pair.Key);
            if (value is Object reference && copies.TryGetValue(reference, out Object copied)) {
              value = copied;
            }
            field.SetValue(pair.Value, value);
          }
        }
      }
      return clone;
    }

    private static GameObject copy(GameObject original, Dictionary<Object, Object> copies) {
      GameObject clone = new GameObject(original.name);
      clone.tag = original.tag;
      clone.SetActive(original.activeSelf);
      copies[original] = clone;
      copies[original.transform] = clone.transform;
      foreach (Component component in original.components) {
        if (component is Transform) {
          continue;
        }
        Component made = (Component)System.Activator.CreateInstance(component.GetType());
        clone.attach(made);
        copies[component] = made;
      }
      Transform from = original.transform;
      clone.transform.localPosition = from.localPosition;
      clone.transform.localRotation = from.localRotation;
      clone.transform.localScale = from.localScale;
      foreach (Transform child in from.children) {
        copy(child.gameObject, copies).transform.parent = clone.transform;
      }
      return clone;
    }
  }
}
