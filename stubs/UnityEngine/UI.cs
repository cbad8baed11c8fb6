// Stand-in for the Unity engine's UI, event and ads namespaces, as far as the game's screen uses them.
namespace UnityEngine.Events {
  using System.Collections.Generic;

  public delegate void UnityAction<T0>(T0 arg0);

  public abstract class UnityEvent<T0> {
    private readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

    public void AddListener(UnityAction<T0> call) {
      _listeners.Add(call);
    }

    public void RemoveAllListeners() {
      _listeners.Clear();
    }

    public void Invoke(T0 arg0) {
      foreach (UnityAction<T0> listener in _listeners.ToArray()) {
        listener(arg0);
      }
    }
  }
}

namespace UnityEngine.EventSystems {
  public class PointerEventData {
    public Vector2 position { get; set; }
  }

  public interface IPointerDownHandler {
    void OnPointerDown(PointerEventData eventData);
  }

  public interface IPointerUpHandler {
    void OnPointerUp(PointerEventData eventData);
  }

  public interface IDragHandler {
    void OnDrag(PointerEventData eventData);
  }
}

namespace UnityEngine.UI {
  public class Image : MonoBehaviour {
    public Sprite sprite;
    public Color color = Color.white;
    public float fillAmount = 1f;
  }
}

// The game imports this namespace and calls nothing of it.
namespace UnityEngine.Advertisements {
  public static class Advertisement {
  }
}
