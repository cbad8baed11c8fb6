/*
 * Gives a clip its sprite in Start from the shared chip sprite list, using the object's numeric
 * name wrapped by the list size, or index 0 when the name is not a number.
 */
namespace miritra.doll {
  using System.Collections.Generic;
  using UnityEngine;

  public class Clip : MonoBehaviour {
    public Clip() : base() {

    }

    void Awake() {

    }

    // Use this for initialization
    void Start () {
      int index = 0;
      int.TryParse(gameObject.name, out index);
      List<Sprite> list = PersonersManager.Instance.chipSpriteList;

      gameObject.GetComponent<SpriteRenderer>().sprite = list[index % list.Count];
    }
    
    // Update is called once per frame
    void Update () {
      
    }

    public void shootOut() {

    }

    public void shootIn() {

    }
  }
}
