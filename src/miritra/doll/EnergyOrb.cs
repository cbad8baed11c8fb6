/*
 * Acts as an energy pickup worth 25, set in Awake. When a Body with a parent touches it, that
 * parent Personer gains the energy, EnergyOrbManger's count drops and the orb is destroyed.
 */
namespace miritra.doll {
  using UnityEngine;

  public class EnergyOrb : ThingsBase {
    private float _energy;
    public EnergyOrb() : base() {

    }

    protected new void Awake() {
      base.Awake();
      _energy = 25f;
    }
     
    public override void born() {
      
    }

    void OnTriggerEnter2D(Collider2D co2) {
      if (co2.gameObject.tag == "Body" && co2.gameObject.transform.parent) {

        Personer personer = co2.gameObject.transform.parent.GetComponent<Personer>();
        personer.addEnergy(_energy);

        EnergyOrbManger.Instance.Count--;
        Destroy(gameObject);
      }
    }
  }
}
