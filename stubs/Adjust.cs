// Stand-in for the Adjust SDK's classes that IAdjust names: an ad-attribution service, which
// nothing in the game calls, so they are empty.
namespace com.adjust.sdk {
  public class AdjustConfig {
  }

  public class AdjustEvent {
  }

  public class AdjustAttribution {
  }
}
