/*
 * Serves as the abstract base for pickups. It holds worth, color and movement flags, and a born
 * position set to zero in Awake, which subclasses reach by hiding Awake and calling base.Awake.
 * Each subclass supplies born.
 */
namespace miritra.doll {
  using UnityEngine;

  public abstract class ThingsBase : MonoBehaviour {
    protected int worth;
    protected bool isGravitate;
    protected bool isMove;
	protected int color;
    protected Vector3 bornPosition;

    protected ThingsBase() : base() {
      
    }

    public abstract void born();

    protected void Awake() {
      bornPosition = Vector3.zero;
    }

    // Update is called once per frame
    void Update () {
      
    }
  }
}
