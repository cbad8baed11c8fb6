namespace miritra.doll {
  using UnityEngine;

  /// <summary>
  /// Scene singleton holding the screen's panels.
  /// </summary>
  public class PanelsReference : MonoBehaviour {
    public static PanelsReference Instance;
    public GameObject gamePanel;

    public PanelsReference() : base() {

    }

    void Awake() {
      Instance = this;
    }
  }
}
