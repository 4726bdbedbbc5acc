/*
 * Init must capture the resting scale before either animation, because both scale y as a fraction
 * of it. Each animation runs as a coroutine and raises its end event once finished.
 */
using System;
using System.Collections;
using UnityEngine;

// Squashes the player's sprite into a line before the teleport and out of it afterwards.
public class TeleportAnimator : MonoBehaviour {
    private const float Duration = 0.3f;

    public event Action OnIntroEnd;
    public event Action OnOutroEnd;

    private Vector3 initialScale;

    public void Init() {
        initialScale = transform.localScale;
    }

    public void PlayIntro() {
        AudioManager.Instance.PlaySFX(AudioDatabase.Instance.Teleport);
        // Intro shrinks y from full to 0; e.g. halfway through, at 0.15 s, y is at half its scale.
        StartCoroutine(UpdateScale(1f, 0f, () => { if (OnIntroEnd != null) OnIntroEnd(); }));
    }

    public void PlayOutro() {
        StartCoroutine(UpdateScale(0f, 1f, () => { if (OnOutroEnd != null) OnOutroEnd(); }));
    }

    private IEnumerator UpdateScale(float from, float to, Action onEnd) {
        for (float time = 0f; time < Duration; time += Time.deltaTime) {
            SetScaleY(Mathf.Lerp(from, to, time / Duration));
            yield return null;
        }
        // The loop exits before reaching the end value, so the final scale is set exactly.
        SetScaleY(to);
        onEnd();
    }

    private void SetScaleY(float scaleY) {
        transform.localScale = new Vector3(initialScale.x, initialScale.y * scaleY, initialScale.z);
    }
}
