/*
 * Plays the goal cut-in. Init flips it for the scoring side and stores the callback, and
 * EndAnimation calls that callback and destroys the overlay.
 */
using System;
using Custom;

public class GoalSceneOverlay : UIMenu {
    private UnityEngine.RectTransform rectTransform;
    private Action onCompleteAction;

    public void Init(bool isTeamOnLeft, Action callback) {
        this.rectTransform = this.GetComponent<UnityEngine.RectTransform>();
        // MultX multiplies the existing X scale, so -1 mirrors whatever scale the prefab already
        // has.
        this.rectTransform.localScale = this.rectTransform.localScale.MultX(isTeamOnLeft ? 1 : -1);

        this.onCompleteAction = callback;
    }

    private void EndAnimation() {
        // callback
        if (this.onCompleteAction != null)
            this.onCompleteAction();

        // ** self distruct ** !!
        UnityEngine.Object.Destroy(this.gameObject);
    }
}
