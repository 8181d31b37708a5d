/*
 * Sizes the orthographic camera from the screen aspect on Start. An aspect below fixedRatio is
 * used as is, while wider screens are clamped to fixedRatio.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

  public static CameraController instance;
  public bool centralWeight;
  public float screenAspect;

  public Camera cam;

  void Start()
  {
    instance = this;
    cam = GetComponent<Camera>();
    screenAspect = (float)Camera.main.pixelWidth / (float)Camera.main.pixelHeight;
    if (screenAspect < fixedRatio)//iPad
    {
      changeView(screenAspect);
    }
    else
    {
      changeView(fixedRatio);
    }
  }

  void OnDestroy()
  {
    if( instance == this)
    {
      instance = null;
    }
  }

  public float defaultSize = 12;
  float defaultRatio = (4f / 6f);

  public float fixedRatio = 0.6673f;
  void changeView(float screenAspect)
  {
    var oldSize = Camera.main.orthographicSize;
    var camTransform = cam.transform;
    // For example, defaultSize 12 with aspect 0.5 gives 12 / 0.5 × 4/6 = 16.
    cam.orthographicSize = defaultSize /screenAspect* defaultRatio;

    var Difference = cam.orthographicSize - oldSize;

    if (!centralWeight)
    {
      // Raising y by the size growth keeps the bottom edge in place: y + D − (old + D) = y − old.
      camTransform.position = new Vector3(camTransform.position.x, camTransform.position.y + Difference, camTransform.position.z);
    }
  }
}
