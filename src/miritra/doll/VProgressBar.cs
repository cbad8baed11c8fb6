namespace miritra.doll {
  using UnityEngine;
  using UnityEngine.UI;

  /// <summary>
  /// Energy bar: the share comes negative while the boost drains and positive while it refills.
  /// </summary>
  public class VProgressBar : MonoBehaviour {
    public VProgressBar() : base() {

    }

    public void onMessageRecive(float percentage) {
      GetComponent<Image>().fillAmount = Mathf.Abs(percentage);
    }
  }
}
