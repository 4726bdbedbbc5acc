/*
 * Goal celebration overlay. Init fills in the names, emblems and the scores as passed in, stores
 * the scorer's new score and picks the scorer's score label. UpdateScore writes the new score into
 * that label and plays a clash sound. animationEnded raises onAnimationEnd and then destroys the
 * overlay.
 */
using System;
using UnityEngine.UI;

public class GoalOverlay : UIMenu {
    public Text leftTeamName;
    public Text rightTeamName;
    public Text leftTeamScore;
    public Text rightTeamScore;
    public TeamEmblem leftTeamEmblem;
    public TeamEmblem rightTeamEmblem;

    public event Action onAnimationEnd;

    private Text scorerTeamScoreLabel;
    private int scorerTeamScore;

    /// <summary>
    /// For a left-side scorer with scorerTeamScore 2, the left label shows leftScore until
    /// UpdateScore changes it to 2.
    /// </summary>
    public void Init(TeamConfig leftTeamConfig, TeamConfig rightTeamConfig, int leftScore, int rightScore, int scorerTeamScore, bool isScorerTeamOnLeft) {
        this.scorerTeamScore = scorerTeamScore;

        leftTeamName.text = leftTeamConfig.name.ToUpper();
        rightTeamName.text = rightTeamConfig.name.ToUpper();
        leftTeamEmblem.Init(leftTeamConfig);
        rightTeamEmblem.Init(rightTeamConfig);
        leftTeamScore.text = leftScore.ToString();
        rightTeamScore.text = rightScore.ToString();

        scorerTeamScoreLabel = isScorerTeamOnLeft ? leftTeamScore : rightTeamScore;
    }

    // Animation event: the scorer's score changes mid-animation.
    private void UpdateScore() {
        scorerTeamScoreLabel.text = scorerTeamScore.ToString();
        AudioManager.Instance.PlaySFX(AudioDatabase.Instance.Clash);
    }

    /// <summary>
    /// Listeners run before Destroy, and Unity completes the destruction at the end of the frame.
    /// </summary>
    private void animationEnded() {
        if (onAnimationEnd != null)
            onAnimationEnd();

        Destroy(gameObject);
    }
}
