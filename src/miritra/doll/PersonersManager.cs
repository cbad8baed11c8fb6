namespace miritra.doll {
  using System.Collections.Generic;
  using UnityEngine;

  /// <summary>
  /// Scene singleton holding what the characters share; it knocks back the hit, removes the dead
  /// with their gems, credits the killer and gives the leader the hat.
  /// </summary>
  public class PersonersManager : MonoBehaviour {
    public static PersonersManager Instance;

    public List<Sprite> bodySpriteList;
    public List<Sprite> chipSpriteList;
    // 0 the full blood pip, 1 the empty one.
    public List<Sprite> bloodSpriteList;
    public List<Material> speedupMaterialList;
    public GameObject dartPrefab;
    public GameObject linePrefab;
    public GameObject gemPrefab;

    public PersonersManager() : base() {

    }

    void Awake() {
      Instance = this;
    }

    public void hitPersoner(string name, string attackerName) {
      Personer personer = findPersoner(name);
      Personer attacker = findPersoner(attackerName);
      if (personer && attacker) {
        personer.setHitted(personer.transform.position - attacker.transform.position);
      }
    }

    public void deletePersoner(string name, string killerName) {
      Personer killer = findPersoner(killerName);
      if (killer) {
        killer.addKills(1);
      }

      Personer personer = findPersoner(name);
      if (personer) {
        deletePersoner(personer.gameObject);
      }
    }

    /// <summary>
    /// Drops the gems the character collected around where it fell, in its colour, and removes it.
    /// </summary>
    public void deletePersoner(GameObject player) {
      Personer personer = player.GetComponent<Personer>();
      Vector3 position = player.transform.position;
      for (int i = 0; i < personer.Gem; i++) {
        GameObject gem = Instantiate(gemPrefab, position, Quaternion.identity, player.transform.parent);
        gem.name = player.name;
        gem.GetComponent<GemStone>().setTargetPosition(position + (Vector3)Random.insideUnitCircle);
      }

      Destroy(player);
    }

    /// <summary>
    /// After any change of score, kills or gold, the character with the highest score wears the hat.
    /// </summary>
    public void notifyEvent(string eventName, GameObject player) {
      Personer[] personers = FindObjectsOfType<Personer>();
      Personer leader = null;
      foreach (Personer personer in personers) {
        if (!leader || personer.Score > leader.Score) {
          leader = personer;
        }
      }

      foreach (Personer personer in personers) {
        personer.showHat(personer == leader);
      }
    }

    // By the object's name, the id that the body, clip and dart share: GameObject.Find could
    // return one of those.
    private Personer findPersoner(string name) {
      foreach (Personer personer in FindObjectsOfType<Personer>()) {
        if (personer.name == name) {
          return personer;
        }
      }
      return null;
    }
  }
}
