/*
 * Plays the object's Animation together with the flash sound effect.
 */
using UnityEngine;

public class CameraFlashAnimator : MonoBehaviour {
    public void Play() {
        GetComponent<Animation>().Play();
        AudioManager.Instance.PlaySFX(AudioDatabase.Instance.Flash);
    }
}
