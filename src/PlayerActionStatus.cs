/*
 * Shows a player's active statuses as icons: Init hides every slot, then fills slots in the order
 * the status dictionary enumerates, taking each sprite from the status database by the
 * controller's Status.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PlayerActionStatus : MonoBehaviour{

    public Image[] icons;

    public void Init(PlayerCondition playerCondition) {
        ShowEmpty();
        int index = 0;
        foreach(KeyValuePair<StatusEffect, StatusController> statusKeyValuePair in playerCondition.statusManager.statusDictionary) {
            // Statuses beyond the number of icon slots are not shown; index still counts them but
            // nothing is written.
            if(index < icons.Length) {
                Sprite sprite = Singleton<GameUIMenuDatabase>.Instance.RetrieveStatusIcon(statusKeyValuePair.Value.Status);
                icons[index].sprite = sprite;
                icons[index].gameObject.SetActive(true);
            }
            index++;
        }
    }

    public void ShowEmpty() {
        for(int i=0; i<icons.Length; i++) {
            icons[i].gameObject.SetActive(false);
        }
    }
}
