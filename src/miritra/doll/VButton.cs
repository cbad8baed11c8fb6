namespace miritra.doll {
  using UnityEngine;
  using UnityEngine.Events;
  using UnityEngine.EventSystems;
  using UnityEngine.UI;

  /// <summary>
  /// On-screen button: a press sends 1 to onDownValue and true to onPressedValue, a release false;
  /// a disabled button ignores presses and shows itself greyed.
  /// </summary>
  public class VButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    public class DownEvent : UnityEvent<int> {
    }

    public class PressedEvent : UnityEvent<bool> {
    }

    public DownEvent onDownValue = new DownEvent();
    public PressedEvent onPressedValue = new PressedEvent();
    public Sprite shootingSprite;
    public Sprite shootIdleSprite;

    public VButton() : base() {

    }

    public bool Disabled { get; private set; }

    public void OnPointerDown(PointerEventData eventData) {
      if (Disabled) {
        return;
      }

      onDownValue.Invoke(1);
      onPressedValue.Invoke(true);
    }

    public void OnPointerUp(PointerEventData eventData) {
      onPressedValue.Invoke(false);
    }

    public void SetDisabled(bool disabled) {
      Disabled = disabled;
      GetComponent<Image>().color = disabled ? Color.grey : Color.white;
    }

    /// <summary>
    /// "shooting" while the dart is out, "shootIdle" when it is back.
    /// </summary>
    public void onMessageRecive(string message) {
      if (message == "shooting") {
        GetComponent<Image>().sprite = shootingSprite;
      } else if (message == "shootIdle") {
        GetComponent<Image>().sprite = shootIdleSprite;
      }
    }
  }
}
