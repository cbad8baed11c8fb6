namespace miritra.doll {
  using UnityEngine;
  using UnityEngine.EventSystems;

  /// <summary>
  /// On-screen joystick: the finger's offset from the centre, in radii and at most one, is the move
  /// direction; lifting the finger sends no direction and no heading.
  /// </summary>
  public class VJoyStick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler {
    public delegate void MoveHandler(Vector3 direction, float rotation);

    public event MoveHandler EvenDelegateHandler;

    public float radius = 50f;

    public VJoyStick() : base() {

    }

    public void OnPointerDown(PointerEventData eventData) {
      OnDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData) {
      Vector3 direction = ((Vector3)eventData.position - transform.position) / radius;
      direction.z = 0;
      if (direction.magnitude > 1f) {
        direction = direction.normalized;
      }
      move(direction, Util.angle2D(direction));
    }

    public void OnPointerUp(PointerEventData eventData) {
      move(Vector3.zero, 0);
    }

    private void move(Vector3 direction, float rotation) {
      if (EvenDelegateHandler != null) {
        EvenDelegateHandler(direction, rotation);
      }
    }
  }
}
