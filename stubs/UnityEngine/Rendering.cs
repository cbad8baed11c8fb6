// Stand-in for the Unity engine's drawing parts: they hold their state and draw nothing.
namespace UnityEngine {
  public class Sprite : Object {
  }

  public class Material : Object {
  }

  public class SpriteRenderer : Component {
    public Sprite sprite;
    public Color color = Color.white;
  }

  public class LineRenderer : Component {
    private Vector3[] _positions = new Vector3[0];
    public Color startColor;
    public Color endColor;

    public int numPositions {
      get { return _positions.Length; }
      set { _positions = new Vector3[value]; }
    }

    public void SetPosition(int index, Vector3 position) {
      _positions[index] = position;
    }

    public Vector3 GetPosition(int index) {
      return _positions[index];
    }
  }

  public class TextMesh : Component {
    public string text;
    public Color color = Color.white;
  }

  public class ParticleSystem : Component {
    public bool isPlaying { get; private set; }

    public bool isStopped {
      get { return !isPlaying; }
    }

    /// <summary>
    /// Play and Stop only flip isPlaying here; Unity also starts and stops emitting particles.
    /// </summary>
    public void Play() {
      isPlaying = true;
    }

    public void Stop() {
      isPlaying = false;
    }
  }

  public class ParticleSystemRenderer : Component {
    public Material material;
  }
}
