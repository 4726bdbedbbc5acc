// Stand-in for the Rewired input asset: only the InputManager component, which the game looks up
// (FindObjectOfType) to know whether the Rewired prefab is already in the scene. It reads no device.
namespace Rewired
{
    public class InputManager : UnityEngine.MonoBehaviour
    {
    }
}
