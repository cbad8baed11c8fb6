/*
 * Moves a thrown dart between Idle, ShootOut and ShootIn. shootOut(player) starts a throw. Update
 * moves the dart away from the player, accelerating, until it is range units out or hits another
 * personer's body, and then pulls it back. Within 0.76 units of the player the dart goes idle and
 * calls the player's onCompleteShoot. At full range it also sets the player's state to ShootIn.
 */
namespace miritra.doll {
  using System.Collections.Generic;
  using UnityEngine;

  public class Dart : MonoBehaviour {
    /// <summary>
    /// Seconds since the throw began; it feeds the acceleration term and is reset by shootOut.
    /// </summary>
    private float _deltaTime;
    private DartState _dartState;
    private GameObject _player;

    [SerializeField]
    public float range = Global.shootDistance;

    [SerializeField]
    public float speed = 3.5f;

    [SerializeField]
    public float acceleration = 0.5f;

    public Dart() : base() {

    }

    public enum DartState {
      Idle = 0,
      ShootOut = 1,
      ShootIn = 2,
    }

    public string Name { get; set; } 

    void Awake() {
      _dartState = DartState.Idle;
      _deltaTime = 0;
    }

    void Start () {
      int index = 0;
      int.TryParse(gameObject.name, out index);
      List<Sprite> list = PersonersManager.Instance.chipSpriteList;

      gameObject.GetComponent<SpriteRenderer>().sprite = list[index % list.Count];
    }
  
    void Update () {
      if (_dartState == DartState.Idle) {
        return;
      }

      // Offset from player to dart; z is dropped so depth never adds to the distance.
      Vector2 vec = transform.position - _player.transform.position;
      Vector3 direction = new Vector3(vec.x, vec.y, 0);
      float distance = direction.magnitude;

      if ((_dartState == DartState.ShootOut) && distance >= range) {
        _dartState = DartState.ShootIn;
        _player.GetComponent<Personer>().PersonerState = Personer.ActionState.ShootIn;
      } else if ((_dartState == DartState.ShootIn) && distance <= 0.76f) {
        _dartState = DartState.Idle;
        _player.GetComponent<Personer>().onCompleteShoot();
      }
      
      // Beyond one unit the offset is normalised. Closer in, the raw offset is kept, so each step
      // shrinks as the dart nears the player.
      direction = (distance > 1.0f) ? direction.normalized : direction;
      if (distance != 0) {
        _deltaTime += Time.deltaTime;
        if (_dartState == DartState.ShootOut) {
          // Outward speed grows linearly: with speed 3.5 and acceleration 0.5, after 2 s it moves
          // 4.5 units per second.
          transform.position += direction * (speed + acceleration * _deltaTime) * Time.deltaTime;
          
        } else if (_dartState == DartState.ShootIn) {
          transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg, Vector3.forward);
          // The return runs against the offset, toward the player, at twice the base speed plus
          // acceleration. The rotation aligns the dart with the player-to-dart line.
          transform.position += -direction * ((2f * speed) + acceleration * _deltaTime) * Time.deltaTime;
        }
      }
    }

    public void shootOut(GameObject player) {
      _player = player;
      // Sharing the player's name lets Body and OnTriggerEnter2D tell the owner's hits from
      // others'.
      gameObject.name = _player.name;
      _dartState = DartState.ShootOut;
      _deltaTime = 0;

      float scale = _player.GetComponent<Personer>().ClipScale;
      gameObject.transform.localScale = new Vector3(scale, scale, 1);
    }

    public void shootIn() {
      _dartState = DartState.ShootIn;
    }

    void OnTriggerEnter2D(Collider2D co2) {
      if (_dartState == DartState.ShootOut) {
        GameObject target = co2.gameObject;
        // Only an outgoing dart turns back on another personer's body; a returning dart passes
        // through.
        if (gameObject.name != target.name && target.tag == "Body") {
          shootIn();
        }
      }
    }
  }
}
