/*
 * Keeps a rain emitter aligned with the game camera by copying the camera's rotation each time a
 * camera rotation finishes.
 */
using UnityEngine;

public class RainEmitter : MonoBehaviour
{
    GameCamera gameCamera;

    public void Init(GameCamera gameCamera)
    {
        this.gameCamera = gameCamera;
        gameCamera.cameraProjectionChange.OnRotationEnd += HandleOnCameraRotationEnd;
    }

    void HandleOnCameraRotationEnd()
    {
        transform.rotation = gameCamera.transform.rotation;
    }
}
