/*
 * Init must supply the camera before Lerp is called. The projection switches at once, and the Y
 * angle then eases over half a second; inLerp stays set meanwhile, and OnRotationEnd is raised at
 * the end.
 */
using System;
using System.Collections;
using UnityEngine;

// Turns the camera rig to a configuration's angle and switches the camera's projection on the way.
public class CameraProjectionChange : MonoBehaviour {
    private const float Duration = 0.5f;

    private Camera cachedCamera;
    /// <summary>
    /// Holds the last angle set here, starting at 0; the next lerp starts from it, not from the
    /// transform.
    /// </summary>
    private float rotationY;

    public event Action OnRotationEnd;

    public bool inLerp { get; private set; }

    public void Init(Camera camera) {
        cachedCamera = camera;
    }

    public void Lerp(CameraConfiguration cameraConfiguration) {
        StartCoroutine(UpdateLerp(cameraConfiguration));
    }

    private IEnumerator UpdateLerp(CameraConfiguration cameraConfiguration) {
        inLerp = true;
        float startRotationY = rotationY;
        cachedCamera.orthographic = cameraConfiguration.isOrthographic;

        for (float time = 0f; time < Duration; time += Time.deltaTime) {
            SetRotationY(Mathf.Lerp(startRotationY, cameraConfiguration.rotationY, time / Duration));
            yield return null;
        }

        // The loop can stop short of the end, so the exact target is set afterwards.
        SetRotationY(cameraConfiguration.rotationY);
        inLerp = false;
        if (OnRotationEnd != null)
            OnRotationEnd();
    }

    private void SetRotationY(float rotationY) {
        this.rotationY = rotationY;
        transform.rotation = Quaternion.Euler(0f, rotationY, 0f);
    }
}
