/// <summary>
/// Pairs a team config with the id of whoever controls it; IsUser holds for any id but UserId.CPU,
/// and Name appends the id in a rich-text tag coloured by that id, with FF alpha.
/// </summary>
public class CompetitionTeamData
{
    public TeamConfig teamConfig;
    public string userId;

    public CompetitionTeamData(TeamConfig teamConfig, string userId)
    {
        this.teamConfig = teamConfig;
        this.userId = userId;
    }

    public bool IsUser
    {
        get { return userId != UserId.CPU; }
    }
    public string Name
    {
        get
        {
            string color = ColorPalette.ColorToHex(UserId.RetrieveColorByUserId(userId));
            string name = teamConfig.name;
            name += " <color=#" + color + "FF>(" + userId + ")</color>";
            return name;
        }
    }
}
