namespace miritra.doll {
  using UnityEngine;
  using UnityEngine.UI;

  /// <summary>
  /// The game screen's panel, with the player's three blood slots.
  /// </summary>
  public class GamePanel : MonoBehaviour {
    public Image[] bloods;

    public GamePanel() : base() {

    }

    public void onLoadBloods(float first, float second, float third) {
      bloods[0].fillAmount = first;
      bloods[1].fillAmount = second;
      bloods[2].fillAmount = third;
    }
  }
}
