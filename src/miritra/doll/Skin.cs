/*
 * Watches for a collider tagged "clip" whose parent is named differently from this object. On such
 * a contact it logs the names and tag, then asks PersonersManager to delete this object's parent
 * personer. The tag match is case-sensitive, so "Clip" does not match.
 */
namespace miritra.doll {
  using System.Collections.Generic;
  using UnityEngine;

  public class Skin : MonoBehaviour {
    [SerializeField]
    public List<Sprite> bodySpriteList;
    public Skin() : base() {

    }

    void Awake() {
      
    }

    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
      
    }

    void OnTriggerEnter2D(Collider2D co2) {
      if (gameObject.name != co2.gameObject.transform.parent.name) {
        if (co2.gameObject.tag == "clip") {
          Debug.LogFormat("Skin-OnTriggerEnter2D : {0}, {1}, {2}", gameObject.name, co2.gameObject.name, co2.gameObject.tag);
          PersonersManager.Instance.deletePersoner(gameObject.transform.parent.gameObject);
        }
      }
    }
  }
}
