/*
 * Base for menu screens that keeps the EventSystem selection matched to the input mode: the
 * initial element is selected in gamepad mode, and nothing is selected otherwise. It listens to
 * GUIManager mode changes from Start until OnDestroy, but reacts only while it is active and
 * enabled as a menu. ShowConversation disables the menu until the spawned conversation ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIMenu : MonoBehaviour
{
    public GameObject initialSelectedUIElement;

    public bool isMenuEnabled { get; private set; } = true;

    private ConversationMenu conversationMenu;
    private GUIManager guiManager;

    private void Start()
    {
        guiManager = GUIManager.Instance;
        guiManager.OnInputModeChange += HandleOnGUIInputModeChange;
    }

    private void OnDestroy()
    {
        if (guiManager != null) guiManager.OnInputModeChange -= HandleOnGUIInputModeChange;
    }

    public virtual void SetMenuEnabled(bool isEnabled)
    {
        isMenuEnabled = isEnabled;
    }

    public virtual void SetMenuActive(bool isActive)
    {
        gameObject.SetActive(isActive);
        if (isActive)
        {
            // Mode changes that came while the menu was hidden were ignored, so the selection is
            // reapplied on show.
            HandleOnInputModeChange(GUIManager.Instance.currentInputMode);
        }
    }

    public virtual void SetInputController(InputController inputController)
    {
        GUIManager.Instance.SetInputController(inputController);
    }

    protected void SetInitialSelectedUIElement(GameObject uiElement)
    {
        initialSelectedUIElement = uiElement;
        // In mouse mode the element is only stored, and it is selected at the next switch to
        // gamepad.
        if (GUIManager.Instance.IsCurrentInputModeGamePad)
        {
            EventSystem.current.SetSelectedGameObject(uiElement);
        }
    }

    protected virtual void HandleOnInputModeChange(InputMode inputMode)
    {
        EventSystem.current.SetSelectedGameObject(inputMode == InputMode.Gamepad ? initialSelectedUIElement : null);
    }

    private void HandleOnGUIInputModeChange(InputMode inputMode)
    {
        if (isActiveAndEnabled && isMenuEnabled)
        {
            HandleOnInputModeChange(inputMode);
        }
    }

    protected void ShowConversation(string groupId, string conversationId, string styleId, TeamConfig p1TeamConfig, TeamConfig p2TeamConfig)
    {
        // Keeps this menu from taking the selection back on mode changes while the conversation is
        // open.
        SetMenuEnabled(false);
        conversationMenu = Instantiate(UIMenuDatabase.Instance.conversationMenuPrefab).GetComponent<ConversationMenu>();
        conversationMenu.Init(groupId, conversationId, styleId, p1TeamConfig, false, p2TeamConfig, false, false);
        conversationMenu.OnEnd += HandleOnConversationEnd;
    }

    protected virtual void HandleOnConversationEnd()
    {
        // The handler is removed before the conversation menu is destroyed, then this menu is
        // enabled again.
        conversationMenu.OnEnd -= HandleOnConversationEnd;
        Destroy(conversationMenu.gameObject);
        SetMenuEnabled(true);
    }

    public void Outro()
    {
        // No outro runs in the base: OnOutroEnd is called at once.
        OnOutroEnd();
    }

    protected virtual void OnOutroEnd()
    {
    }
}
