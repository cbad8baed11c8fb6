/*
 * Makes a wandering gold coin. Every 0.6 s it picks a new random direction, turned inward near the
 * map edges, and each frame it moves at moveSpeed, clamped inside the map bounds. When a Body with
 * a parent touches it, that Personer gains one gold, GoldManager's count drops, a floating text is
 * spawned at the coin and the coin is destroyed.
 */
namespace miritra.doll {
  using UnityEngine;

  public class Gold : ThingsBase {
    public GameObject goldFloatingTextProfab;
    private float _deltaTime;
    private Vector3 _wanderDirection;

    public float moveSpeed = 1.5f;

    public Gold() : base() {

    }

    protected new void Awake() {
      base.Awake();
      _deltaTime = 0;
      _wanderDirection = Vector3.zero;
    }

    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
      // The first Update has _deltaTime 0, so the coin stays still until the first 0.6 s have
      // passed.
      if (_deltaTime >= 0.6f) {
        randomDestion();
        _deltaTime = 0;
      }

      _deltaTime += Time.deltaTime;

      // The components each range from -1 to 1 and are not normalised, so a diagonal move can
      // reach about 2.1 units per second at moveSpeed 1.5.
      Vector3 newPosition = transform.position + _wanderDirection * moveSpeed * Time.deltaTime;
      newPosition.x = Mathf.Clamp (newPosition.x, Global.mapMinX, Global.mapMaxX);
      newPosition.y = Mathf.Clamp (newPosition.y, Global.mapMinY, Global.mapMaxY);
      transform.position = newPosition;
    }

    public override void born() {
      
    }

    void OnTriggerEnter2D(Collider2D co2) {
      if (co2.gameObject.tag == "Body" && co2.gameObject.transform.parent) {

        Personer personer = co2.gameObject.transform.parent.GetComponent<Personer>();
        personer.addGold(1);

        GoldManager.Instance.Count--;
        GameObject stoneText = Instantiate(goldFloatingTextProfab, transform.position, transform.rotation, transform.parent);
        stoneText.GetComponent<FloatingText>().onLoad("+10 Gold", new Color32(255, 128, 0, 255));

        Destroy(gameObject);
      }
    }

    protected void randomDestion() {
      // Within one unit of an edge, that axis may only point inward; at x = mapMinX + 0.5 the x
      // part is drawn from 0 to 1, so the coin drifts off the border instead of pressing against
      // the clamp.
      if (transform.position.x <= Global.mapMinX + 1.0f) {
        _wanderDirection.x = Random.Range(0, 1f);
      } else if (transform.position.x >= Global.mapMaxX - 1.0f) {
        _wanderDirection.x = Random.Range(-1f, 0);
      } else {
        _wanderDirection.x = Random.Range(-1f, 1f);
      }

      if (transform.position.y <= Global.mapMinY + 1.0f) {
        _wanderDirection.y = Random.Range(0, 1f);
      } else if (transform.position.y >= Global.mapMaxY - 1.0f) {
        _wanderDirection.y = Random.Range(-1f, 0);
      } else {
        _wanderDirection.y = Random.Range(-1f, 1f);
      }
    }
  }
}
