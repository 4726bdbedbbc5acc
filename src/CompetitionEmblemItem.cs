/*
 * Shows a tournament or league team's emblem; both overloads pass the nested team config on.
 */
using UnityEngine;

public class CompetitionEmblemItem : MonoBehaviour
{
    public TeamEmblem teamEmblem;

    public void Init(TournamentTeamData teamData)
    {
        teamEmblem.Init(teamData.teamData.teamConfig);
    }

    public void Init(LeagueTeamData teamData)
    {
        teamEmblem.Init(teamData.teamData.teamConfig);
    }
}
