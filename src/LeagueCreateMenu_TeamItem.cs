/*
 * One team row in the league creation list: shows the team's name, emblem and owner id in that
 * id's colour. It re-raises the base item's click and selection as events carrying the team
 * config.
 */
using System;
using UnityEngine.UI;

public class LeagueCreateMenu_TeamItem : UIMenuListItem
{
    public event Action<TeamConfig> OnItemClick;
    public event Action<TeamConfig> OnItemSelected;

    public Text teamNameLabel;
    public Text userIdLabel;
    public TeamEmblem teamEmblem;

    private TeamConfig teamConfig;

    public void Init(TeamConfig teamConfig, string userId)
    {
        this.teamConfig = teamConfig;
        teamNameLabel.text = teamConfig.name.ToUpper();
        userIdLabel.text = userId;
        userIdLabel.color = UserId.RetrieveColorByUserId(userId);
        teamEmblem.Init(teamConfig);

        // Base-class events become team-carrying events here, so listeners learn which team was
        // picked.
        onClick += HandleOnClick;
        OnSelected += HandleOnSelected;
    }

    private void HandleOnClick()
    {
        if (OnItemClick != null) OnItemClick(teamConfig);
    }

    private void HandleOnSelected()
    {
        if (OnItemSelected != null) OnItemSelected(teamConfig);
    }
}
