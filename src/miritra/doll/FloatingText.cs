namespace miritra.doll {
  using UnityEngine;

  /// <summary>
  /// Text that rises from where it was made and is gone after a second.
  /// </summary>
  public class FloatingText : MonoBehaviour {
    public float riseSpeed = 1f;
    public float lifeTime = 1f;
    private float _deltaTime;

    public FloatingText() : base() {

    }

    void Update () {
      transform.position += Vector3.up * riseSpeed * Time.deltaTime;
      _deltaTime += Time.deltaTime;
      if (_deltaTime >= lifeTime) {
        Destroy(gameObject);
      }
    }

    public void onLoad(string text, Color32 color) {
      TextMesh textMesh = GetComponent<TextMesh>();
      textMesh.text = text;
      textMesh.color = color;
    }
  }
}
