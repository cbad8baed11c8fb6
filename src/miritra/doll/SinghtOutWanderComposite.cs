/*
 * Holds a single WanderAction as a sequence. OnAwake adds it and wakes each child with the tree.
 * OnUpdate runs the first _lenth actions in order and fails at the first Failure; Running or Idle
 * still count as Success.
 */
namespace miritra.doll {
  public class SinghtOutWanderComposite : Composite {
    public SinghtOutWanderComposite() : base() {

    }

    public override void OnAwake(BehaviourTree tree) {
      base.OnAwake(tree);

      pushAction(new WanderAction());
      for (int i = 0; i < _lenth; ++i) {
        actions[i].OnAwake(tree);
      }
    }

    public override ActionStatus OnUpdate() {
      for (int i = 0; i <_lenth; ++i) {
        if (actions[i].OnUpdate() == ActionStatus.Failure) {
          return ActionStatus.Failure;
        }
      }

      return ActionStatus.Success;
    }
  }
}
