/*
 * Results an action reports; the shown composites stop on Failure.
 */
namespace miritra.doll {
  public enum ActionStatus {
    Idle = 0,
    Failure = 1,
    Success = 2,
    Running = 3,
  }
}
