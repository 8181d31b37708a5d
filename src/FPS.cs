using UnityEngine;

public class FPS : MonoBehaviour
{
  public float updateInterval = 0.5f;

  private float accum = 0; // FPS accumulated over the interval
  private int frames = 0; // Frames drawn over the interval
  private float timeleft; // Left time for current interval
  public bool needToSetTargetFrame = false;

  void Start()
  {
    timeleft = updateInterval;
    if (needToSetTargetFrame)
    {
      // A target this high effectively removes the frame-rate cap.
      Application.targetFrameRate = 2000;
    }
  }

  float frameTime = 0;
  float fps;
  string format;
  void Update()
  {
    timeleft -= Time.deltaTime;
    // Each frame adds its instantaneous rate. For example, 30 frames of 1/60 s add up to 1800, and
    // the average is 60.
    accum += Time.timeScale / Time.deltaTime;
    ++frames;
    // Interval ended - update GUI text and start new interval
    if (timeleft <= 0.0)
    {
      // display two fractional digits (f2 format)
      fps = (accum / frames);
      format = System.String.Format("{0:F2} FPS", fps);
      timeleft = updateInterval;
      accum = 0.0F;
      frames = 0;
    }
    frameTime += Time.deltaTime;
    if (frameTime >= 0.02)
    {
      print(frameTime);
    }
    // The frame time resets every frame, so any single frame taking 20 ms or more is printed.
    frameTime = 0;
  }

  void OnGUI()
  {
    // Display the fps and round to 2 decimals
    if (fps < 10)
      GUI.color = Color.red;
    else
        if (fps < 30)
          GUI.color = Color.yellow;
        else
          GUI.color = Color.green;
    // Before the first interval ends, fps is 0 and format is empty, so the box is red.
    GUI.Box(new Rect(5, 25, 150, 20), "FPS: " + format);
  }
}
