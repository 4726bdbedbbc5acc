using UnityEngine;

public class UIToggle : MonoBehaviour
{
}
