/*
 * Builds the tutorial selection menu. Init creates one prefab button per tutorial topic and wires
 * each button's click to one public event. It then stacks those buttons in the scroll view's
 * content and sets up a localised quit button. Listeners subscribe to the On...ItemClick events to
 * start a topic; the menu only raises them. Init must run before UpdateButtonTicks or
 * SetMenuEnabled, because both walk itemList. Under gamepad input, enabling the menu moves focus
 * to the first item not marked complete, or to the exit button if none is.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;

using CustomLayout = Custom.CustomLayout;



public class TutorialActionListMenu : MonoBehaviour
{
    // Fields to assign at the inspector.
    public GameObject itemButtonPrefab;
    public ScrollRect scrollRect;
    //

    // Subscribed events.
    public event Action OnMoveItemClick;
    public event Action OnPassItemClick;
    public event Action OnShootItemClick;
    public event Action OnTackleItemClick;
    public event Action OnBlockItemClick;
    public event Action OnDribbleItemClick;
    public event Action OnCatchItemClick;
    public event Action OnAbilitiesItemClick;
    public event Action OnExitItemClick;
    //

    // Interface.
    public UIButton exitButton;
    //

    private List<TutorialItemButton> itemList;

    public void Init()
    {
        // The order of these Add calls sets the on-screen order and the order in which
        // OnInputMethodChange looks for the first incomplete item. The isEvenRow flag alternates
        // true, false along the list, starting with true for move.
        itemList = new List<TutorialItemButton>();
        itemList.Add(CreateItem(LocalisationManager.Retrieve("move").ToUpper(), "TutorialMove", true,
            () =>
            {
                // Each lambda checks for subscribers because invoking an event with none throws a
                // NullReferenceException, so a click with no listener does nothing.
                if (OnMoveItemClick != null)
                    OnMoveItemClick();
            })
        );
        itemList.Add(CreateItem(LocalisationManager.Retrieve("pass").ToUpper(), "TutorialPass", false,
            () =>
            {
                if (OnPassItemClick != null)
                    OnPassItemClick();
            })
        );
        itemList.Add(CreateItem(LocalisationManager.Retrieve("shoot").ToUpper(), "TutorialShoot", true,
            () =>
            {
                if (OnShootItemClick != null)
                    OnShootItemClick();
            })
        );
        itemList.Add(CreateItem(LocalisationManager.Retrieve("tackle").ToUpper(), "TutorialTackle", false,
            () =>
            {
                if (OnTackleItemClick != null)
                    OnTackleItemClick();
            })
        );
        itemList.Add(CreateItem(LocalisationManager.Retrieve("dribble").ToUpper(), "TutorialDribble", true,
            () =>
            {
                if (OnDribbleItemClick != null)
                    OnDribbleItemClick();
            })
        );
        itemList.Add(CreateItem(LocalisationManager.Retrieve("abilities").ToUpper(), "TutorialAbilities", false,
            () =>
            {
                if (OnAbilitiesItemClick != null)
                    OnAbilitiesItemClick();
            })
        );

        // The exit button is wired here rather than through CreateItem, so it is not in itemList
        // and is not part of the vertical layout below.
        exitButton.SetText(LocalisationManager.Retrieve("quit").ToUpper());
        exitButton.onClick += HandleOnExitButtonClick;

        // Only the topic buttons go into the vertical layout under scrollRect.content, each
        // reached through its UIButton component.
        CustomLayout.CreateVerticalLayout(scrollRect.content,
            itemList.Select(item => item.GetComponent<UIButton>()).ToList(),
            40, 12.5f);
    }
    /// <summary>
    /// Calls UpdateIsComplete on every item. With an empty list it does nothing, and before Init it
    /// throws because itemList is still null.
    /// </summary>
    public void UpdateButtonTicks()
    {
        for(int i = 0; i < itemList.Count; i++)
        {
            itemList[i].UpdateIsComplete();
        }
    }

    private void OnDestroy()
    {
        // Removes the exit handler so the button no longer calls into this destroyed component.
        exitButton.onClick -= HandleOnExitButtonClick;
    }

    /// <summary>
    /// Shows or hides all topic buttons and the exit button together. Enabling also re-runs
    /// OnInputMethodChange so a gamepad user lands on a button.
    /// </summary>
    public void SetMenuEnabled(bool isEnabled)
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].SetActive(isEnabled);
        }
        exitButton.SetActive(isEnabled);  

        if (isEnabled)
        {
            OnInputMethodChange(GUIManager.Instance.currentInputMode);
        }
    }

    public void OnInputMethodChange(InputMode inputMethod)
    {
        // Decides from GUIManager.Instance.currentInputMode; in any other mode the current
        // selection is left untouched.
        if (GUIManager.Instance.currentInputMode == InputMode.Gamepad)
        {            
            // Start by wiping selection to ensure it will refresh even if selection is same as before enabling
            EventSystem.current.SetSelectedGameObject(null);
            // Default selected is the back button, but if one of the task in not completed then it will be passed as selected
            GameObject defaultSelected = exitButton.gameObject;
            for (int i = 0; i < itemList.Count; i++)
            {
                var item = itemList[i];
                // Example: with move and pass complete but shoot not, the loop stops at index 2
                // and shoot gets focus. If all six items are complete, exit keeps it.
                if (!item.isCompleted)
                {
                    defaultSelected = item.gameObject;
                    break;
                }
            }

            EventSystem.current.SetSelectedGameObject(defaultSelected);
        }
    }

    private TutorialItemButton CreateItem(string itemName, string tutorialId, bool isEvenRow, Action onClickAction)
    {
        // Instantiates without a parent; the CustomLayout call in Init places the item under the
        // scroll content. The prefab must carry a TutorialItemButton, or GetComponent returns null
        // and the Init call on it throws.
        var itemComponent = Instantiate(itemButtonPrefab).GetComponent<TutorialItemButton>();
        itemComponent.Init(itemName, tutorialId, isEvenRow, onClickAction);

        return itemComponent;
    }

    private void HandleOnExitButtonClick()
    {
        // Forwards the exit click only when someone listens.
        if (OnExitItemClick != null)
        {
            OnExitItemClick();
        }
    }
}
