/*
 * Makes a gem pickup that glides toward a target position at 7 units per second. Its sprite comes
 * from gemSpriteList by its numeric name. Touching a Player or Enemy root that is neither
 * invincible nor hitted makes that personer's position the new target, pulling the gem in.
 * Touching such a personer's Body adds one gem and destroys the stone. setTargetPosition sets the
 * target from outside, floored to hundredths.
 */
namespace miritra.doll {
  using System.Collections.Generic;
  using UnityEngine;

  public class GemStone : ThingsBase {
    [SerializeField]
    public List<Sprite> gemSpriteList;

    private Vector3 _targetPosition;
    private float _speed;
    
    public GemStone() : base() {

    }

    protected new void Awake() {
      base.Awake();
      this.worth = 1;
      this.color = 0;
      this.isMove = false;
      this.isGravitate = true;
      _targetPosition = transform.position;
      _speed = 7f;
    }

    // Use this for initialization
    void Start () {
      born();
    }
    
    // Update is called once per frame
    void Update () {
      // MoveTowards never overshoots: in a 0.02 s frame the gem moves at most 0.14 units and stops
      // exactly on the target.
      transform.position = Vector3.MoveTowards(transform.position, _targetPosition, _speed * Time.deltaTime);
    }

    public override void born() {
      int index = 0;
      // A non-numeric name keeps whatever sprite the prefab already has.
      if (int.TryParse(gameObject.name, out index)) {
        gameObject.GetComponent<SpriteRenderer>().sprite = gemSpriteList[index % gemSpriteList.Count];
      }
    }

    public void setTargetPosition(Vector3 targetPosition) {
      // Floors to hundredths: 1.237 becomes 1.23, and -1.231 becomes -1.24, because Floor rounds
      // down.
      targetPosition.x = Mathf.Floor(targetPosition.x * 100) * 0.01f;
      targetPosition.y = Mathf.Floor(targetPosition.y * 100) * 0.01f;
      _targetPosition = targetPosition;
    }

    void OnTriggerEnter2D(Collider2D co2) {
      if (co2.gameObject.tag == "Player" || co2.gameObject.tag == "Enemy") {
        Personer personer = co2.gameObject.GetComponent<Personer>();
        if (personer.PersonerState != Personer.ActionState.Invincible && 
          personer.PersonerState != Personer.ActionState.Hitted) {
            // The position is taken once at contact; the gem does not keep following the personer
            // afterward.
            _targetPosition = co2.gameObject.transform.position;
        }
      } else if (co2.gameObject.tag == "Body" && co2.gameObject.transform.parent) {
        Personer personer = co2.gameObject.transform.parent.GetComponent<Personer>();
        if (personer.PersonerState != Personer.ActionState.Invincible && 
          personer.PersonerState != Personer.ActionState.Hitted) {
          personer.addGem(1);
          Destroy(gameObject);
        }
      }
    }
  }
}
