/*
 * Fills the stats panel for one player: name, position, SP and AP as current over maximum, and the
 * shoot value with its colour. The maxima and the shoot value depend on the team's level, max
 * level and stat modifier.
 */
using UnityEngine;

public class PKPlayerListOverlay_Stats : MonoBehaviour {
    public UnityEngine.UI.Text playerNameLabel;
    public UnityEngine.UI.Text playerPositionLabel;
    public UnityEngine.UI.Text spValueLabel;
    public UnityEngine.UI.Text apValueLabel;
    public UnityEngine.UI.Text shootTitle;
    public UnityEngine.UI.Text shootValue;

    public void UpdateData(TeamConfig teamConfig, PlayerConfig playerConfig) {
        this.playerNameLabel.text = playerConfig.FullName.ToUpper();
        this.playerPositionLabel.text = playerConfig.position.ToUpper();

        int sp = playerConfig.playerCondition.SP;
        int ap = playerConfig.playerCondition.AP;
        int spMax = playerConfig.playerCondition.RetrieveMaxSP(teamConfig.level, teamConfig.maxLevel, teamConfig.statModifier);
        int apMax = playerConfig.playerCondition.RetrieveMaxAP(teamConfig.level, teamConfig.maxLevel, teamConfig.statModifier);
        // Shown as current over maximum. For example, SP 12 with a maximum of 40 reads 12 / 40.
        this.spValueLabel.text = sp + " / " + spMax;
        this.apValueLabel.text = ap + " / " + apMax;

        this.shootTitle.text = LocalisationManager.Retrieve("shoot").ToUpper();
        this.shootValue.text = playerConfig.playerCondition.RetrieveParam("shoot", teamConfig.level, teamConfig.maxLevel, teamConfig.statModifier).ToString();
        this.shootValue.color = playerConfig.playerCondition.RetrieveParamColour("shoot");
    }
}
