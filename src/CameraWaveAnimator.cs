using UnityEngine;

// The heat haze of hot weather: a looped wave animation on the camera.
public class CameraWaveAnimator : MonoBehaviour {
    public void Play() {
        GetComponent<Animation>().Play();
    }
}
