namespace miritra.doll {
  using System.Collections.Generic;
  using UnityEngine;

  /// <summary>
  /// AI character, driven by the BehaviourTree on the same object; it remembers who attacked it
  /// and from where, so that EscapeAction can flee.
  /// </summary>
  public class Enemy : Personer {
    /// <summary>
    /// The attacker's name and the direction it pushed.
    /// </summary>
    public Dictionary<string, Vector3> attackedDirections = new Dictionary<string, Vector3>();

    public Enemy() : base() {

    }

    public bool IsAttacked {
      get { return attackedDirections.Count > 0; }
    }

    protected new void Awake() {
      base.Awake();

      gameObject.tag = "Enemy";
    }

    public void pushAttackedDirection(string attackerName, Vector3 direction) {
      attackedDirections[attackerName] = direction;
    }

    public void clearAttackedDirection() {
      attackedDirections.Clear();
    }

    public override void moveEvenHandler(Vector3 direction, float rotation) {
      _moveDirection = direction;
      _moveRotation = rotation;
    }

    /// <summary>
    /// Turns the shaft to the heading at once, so a dart leaves toward the target.
    /// </summary>
    public void rotateImmediately() {
      _shaft.transform.rotation = Quaternion.Euler(new Vector3(0, 0, _moveRotation));
    }

    // Only the player's screen shows these.
    protected override void lastProgress(float percentage) {
    }

    protected override void lastShoot() {
    }

    protected override void lastCompleteShoot() {
    }

    protected override void lastSetBloods() {
    }

    protected override void lastSetState(ActionState state) {
    }
  }
}
