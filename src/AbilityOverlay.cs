/*
 * Shows a banner for a cast ability: the upper-cased name and the caster built in the team's kit,
 * with the camera moved to him when it is on auto or the team is AI. OnAnimationEnded runs the
 * stored callback and then destroys the overlay.
 */
using System;

public class AbilityOverlay : UIMenu {
    public UnityEngine.UI.Text title;
    public PlayerBuilder playerBuilder;

    private Action onCompleteAction;

    public void Init(GameCamera gameCamera, Team team, Player player, string abilityName, Action callback) {
        this.onCompleteAction = callback;
        this.title.text = abilityName.ToUpper();
        this.playerBuilder.Init(team.teamConfig, player.playerConfig, team.useAwayKit);

        if (gameCamera.IsAuto || team.isAI)
            gameCamera.MoveToIndex(player.index);

        AudioManager.Instance.PlaySFX(AudioDatabase.Instance.WooshIn);
    }

    private void OnAnimationEnded() {
        // callback
        if (this.onCompleteAction != null)
            this.onCompleteAction();

        // ** self distruct **
        UnityEngine.Object.Destroy(this.gameObject);
    }
}
