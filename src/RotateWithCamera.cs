/*
 * Each frame turns the object to the yaw of the camera's parent, dropping pitch and roll. Nothing
 * happens until Init supplies the camera.
 */
using UnityEngine;

public class RotateWithCamera : MonoBehaviour
{
    Camera cachedCamera;
    Transform cachedTransform;

    bool isInit;

    public void Init(Camera camera)
    {
        cachedCamera = camera;
        cachedTransform = transform;
        isInit = true;
    }

    void Update()
    {
        if (isInit == false)
            return;

        // Requires the camera to have a parent transform.
        float yRotation = cachedCamera.transform.parent.rotation.eulerAngles.y;
        cachedTransform.rotation = Quaternion.Euler(0, yRotation, 0);
    }
}
