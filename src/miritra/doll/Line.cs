/*
 * Draws a black two-point line. setPoint stores new end points, and Update pushes them to the
 * LineRenderer every frame, so changes show on the next frame.
 */
namespace miritra.doll {
  using UnityEngine;

  public class Line : MonoBehaviour {
    public LineRenderer lineRenderer;
    public Vector3 _start, _end;

    public Line() : base() {

    }

    void Awake() {
      lineRenderer = transform.GetComponent<LineRenderer>();
      lineRenderer.numPositions = 2;
      lineRenderer.startColor = Color.black;
      lineRenderer.endColor = Color.black;
      _start = new Vector3(0, 0, 0);
      _end = new Vector3(0, 0, 0);
    }

    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
      lineRenderer.SetPosition(0, _start);
      lineRenderer.SetPosition(1, _end);
    }

    public void setPoint(Vector3 start, Vector3 end) {
      // Only x and y are copied; z stays at the 0 set in Awake.
      _start.x = start.x;
      _start.y = start.y;
      _end.x = end.x;
      _end.y = end.y;
    }
  }
}
