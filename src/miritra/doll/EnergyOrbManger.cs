/*
 * Spawns energy orbs at random map positions under the manager's parent, at least 3 seconds apart,
 * while fewer than 5 exist. Collected orbs decrement Count, which frees a slot. Instance is set in
 * Awake as a global handle.
 */
namespace miritra.doll {
  using UnityEngine;

  public class EnergyOrbManger : MonoBehaviour {
    public GameObject energyProfab;
    private float _deltaTime;
    public static EnergyOrbManger Instance;
    public EnergyOrbManger() : base() {

    }

    public int Count { get; set; }

    void Awake() {
      Instance = this;
      Count = 0;
    }

    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
      if (Count < 5 && _deltaTime >= 3) {
        float x = Random.Range(Global.mapMinX, Global.mapMaxX);
        float y = Random.Range(Global.mapMinY, Global.mapMaxY);

        Instantiate(energyProfab, new Vector3(x, y, 0), Quaternion.identity, transform.parent);
        Count++;
        _deltaTime = 0;
      }

      // The timer also runs while 5 orbs exist, so a spawn follows at once when one is collected
      // after 3 s.
      _deltaTime += Time.deltaTime;
    }
  }
}
