/*
 * Spawns gold coins at random map positions under the manager's parent, at least 3 seconds apart,
 * while fewer than 5 exist. Gold decrements Count when collected, freeing a slot. Instance is set
 * in Awake as the global handle.
 */
namespace miritra.doll {
  using UnityEngine;

  public class GoldManager : MonoBehaviour {
    public GameObject goldProfab;
    private float _deltaTime;
    public static GoldManager Instance;
    public GoldManager() : base() {

    }

    public int Count { get; set; }

    void Awake() {
      Instance = this;
      Count = 0;
      _deltaTime = 0;
    }
    
    // Update is called once per frame
    void Update () {
      // Both conditions must hold; with 5 coins alive the timer keeps growing past 3.
      if (Count < 5 && _deltaTime >= 3) {
        float x = Random.Range(Global.mapMinX, Global.mapMaxX);
        float y = Random.Range(Global.mapMinY, Global.mapMaxY);

        Instantiate(goldProfab, new Vector3(x, y, 0), Quaternion.identity, transform.parent);
        Count++;
        _deltaTime = 0;
      }

      _deltaTime += Time.deltaTime;
    }
  }
}
