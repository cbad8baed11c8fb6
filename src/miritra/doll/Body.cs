/*
 * Sets up the hit box of a personer, which is the parent object. Start picks the body sprite from
 * the shared list by the object's numeric name and caches the parent Personer. A Clip or Dart from
 * a differently named owner costs one blood, and the manager is then told either to delete the
 * personer or to register a hit.
 */
namespace miritra.doll {
  using System.Collections.Generic;
  using UnityEngine;

  public class Body : MonoBehaviour {
    private Personer _personer;
    public Body() : base() {

    }

    void Awake() {
      
    }

    // Use this for initialization
    void Start () {
      int index = 0;
      // A name that is not a number leaves index 0; with name "7" and 5 sprites, 7 % 5 picks
      // sprite 2.
      int.TryParse(gameObject.name, out index);
      List<Sprite> list = PersonersManager.Instance.bodySpriteList;

      gameObject.GetComponent<SpriteRenderer>().sprite = list[index % list.Count];
      _personer = transform.parent.GetComponent<Personer>();
    }
    
    // Update is called once per frame
    void Update () {

    }

    void OnTriggerEnter2D(Collider2D co2) {
      if (_personer.PersonerState == Personer.ActionState.Invincible) {
        return;
      }

      GameObject target = co2.gameObject;
      // A dart takes its thrower's name in Dart.shootOut, so a matching name means the personer's
      // own weapon, and it is ignored.
      if (gameObject.name != target.name) {
        if (target.tag == "Clip" || target.tag == "Dart") {
          _personer.decreaseBlood(1);

          // Blood is checked after the decrement, so the hit that reaches 0 deletes instead of
          // hitting.
          if (_personer.Blood <= 0) {
            PersonersManager.Instance.deletePersoner(gameObject.name, target.name);
          } else {
            PersonersManager.Instance.hitPersoner(gameObject.name, target.name);
          }
        }
      }
    }
  }
}
