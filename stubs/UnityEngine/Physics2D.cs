// Stand-in for the Unity engine's 2D physics: circle colliders that StandIn.Engine turns into
// OnTriggerEnter2D messages, and the overlap query the AI's sight uses.
namespace UnityEngine {
  using StandIn;

  public abstract class Collider2D : Component {
    // The radius in the world.
    internal abstract float reach { get; }

    internal bool Meets(Vector3 point, float radius) {
      Vector3 position = transform.position;
      float dx = position.x - point.x;
      float dy = position.y - point.y;
      return dx * dx + dy * dy <= (reach + radius) * (reach + radius);
    }
  }

  public class CircleCollider2D : Collider2D {
    public float radius = 0.5f;

    internal override float reach {
      get {
        Vector3 scale = transform.lossyScale;
        return radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
      }
    }
  }

  public static class Physics2D {
    public const int DefaultRaycastLayers = ~(1 << 2);

    // Layers are not kept: the mask is taken as it is.
    public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask, float minDepth, float maxDepth) {
      int count = 0;
      foreach (Collider2D collider in Engine.Live<Collider2D>()) {
        float z = collider.transform.position.z;
        if (count < results.Length && z >= minDepth && z <= maxDepth && collider.Meets(point, radius)) {
          results[count++] = collider;
        }
      }
      return count;
    }
  }
}
