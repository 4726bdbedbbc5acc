/// <summary>
/// A pad button for the versus menu. It shows either an uppercased "team" label with no emblem, or
/// a chosen team's uppercased name and emblem. HasChosenTeam is true from UpdateTeamConfig until
/// ResetTeam, which Init also calls. UpdateButtonName sets buttonName.
/// </summary>
public class VSMenuTeamButton : PadButton
{
    public TeamEmblem teamEmblem;

    public TeamConfig teamConfig { get; private set; }

    public void Init()
    {
        ResetTeam();
    }

    public bool HasChosenTeam
    {
        get { return teamConfig != null; }
    }

    public void UpdateButtonName(InputController.ButtonName buttonName)
    {
        this.buttonName = buttonName;
    }

    public void ResetTeam()
    {
        teamConfig = null;
        SetText(LocalisationManager.Retrieve("team").ToUpper());
        teamEmblem.gameObject.SetActive(false);
    }

    public void UpdateTeamConfig(TeamConfig teamConfig)
    {
        this.teamConfig = teamConfig;
        SetText(teamConfig.name.ToUpper());
        teamEmblem.gameObject.SetActive(true);
        teamEmblem.Init(teamConfig);
    }
}
