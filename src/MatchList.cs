/*
 * Scrolling list of match rows that tracks a current index and raises OnItemChange whenever it
 * moves. Init rebuilds the rows, starts on the last unlocked match and, under a gamepad, gives
 * that row UI focus. Clicks always move the index; selection moves it only in gamepad mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class MatchList : UIMenuList<MatchItem>
{
    public event Action<MatchItem> OnItemChange;

    public GameObject matchItemPrefab;

    public int currentIndex { get; private set; }

    protected override float ItemSize
    {
        get { return 100f; }
    }

    public void Init(List<MatchData> matchDataList)
    {
        ClearList();
        // Stays 0 when no match is unlocked, so the first row becomes current.
        int lastUnlockedIndex = 0;
        for (int i = 0; i < matchDataList.Count; i++)
        {
            MatchItem item = Instantiate(matchItemPrefab).GetComponent<MatchItem>();
            item.Init(matchDataList[i], UserDataStore.RetrieveUserMatchById(GameConfig.gameSaveId, matchDataList[i].id));
            // A copy for each pass; the lambdas would otherwise all read the loop variable's final
            // value.
            int index = i;
            item.onClick += () => SetCurrentIndex(index);
            item.OnSelected += () => { if (GUIManager.Instance.IsCurrentInputModeGamePad) SetCurrentIndex(index); };
            if (item.userMatchData != null) lastUnlockedIndex = i;
            itemList.Add(item);
        }

        InitList(GUIManager.Instance.inputController, false);
        // With records for matches 0, 1 and 2 of five, row 2 becomes current.
        SetCurrentIndex(lastUnlockedIndex);
        OnInputMethodChange(GUIManager.Instance.currentInputMode);
    }

    public void SetActive(bool isActive)
    {
        SetMenuEnabled(isActive);
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].SetActive(isActive);
        }
    }

    public void OnInputMethodChange(InputMode inputMode)
    {
        if (inputMode == InputMode.Gamepad)
        {
            // Needs Init to have filled itemList, since currentIndex indexes it directly.
            EventSystem.current.SetSelectedGameObject(itemList[currentIndex].gameObject);
        }
    }

    private void SetCurrentIndex(int index)
    {
        currentIndex = index;
        if (OnItemChange != null) OnItemChange(itemList[index]);
    }
}
