/*
 * Starts a PerlinShake with this object's duration, speed and magnitude on demand and again
 * whenever the object is disabled.
 */
using UnityEngine;

public class ShakeCamera : MonoBehaviour {
    public bool boss = false;
    public float duration = 0.5f,
                speed =1f,
                magnitude = 0.1f;
  
  public void CameraShake()
  {
    PerlinShake.instance.PlayShake(duration, speed, magnitude);
  }

  void OnDisable()
  {
    // Only the disable path checks that a PerlinShake instance exists.
    if (PerlinShake.instance != null)
    {
      PerlinShake.instance.PlayShake(duration, speed, magnitude);
    }
  }
}
