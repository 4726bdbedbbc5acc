/*
 * Ensures a Rewired InputManager exists when the scene wakes; if none is found, one is
 * instantiated from the assigned prefab.
 */
using UnityEngine;
using Rewired;

public class GanbareScene : MonoBehaviour
{
    #region Fields

    public GameObject rewiredInputManagerPrefab;

    #endregion Fields

    #region Methods

    private void Awake()
    {
        InputManager rewiredManager = FindObjectOfType<Rewired.InputManager>();

        if (rewiredManager == null)
        {
            Instantiate(rewiredInputManagerPrefab);
        }
    }

    #endregion Methods
}
