public class TeamEmblem : EmblemBuilder
{
    public void Init(TeamConfig teamConfig)
    {
        UpdateData(teamConfig.emblemData);
    }
}
