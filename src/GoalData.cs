/// <summary>
/// Records one goal as a scorer name, an ability id, a goal id string and a time, all set by the
/// constructor.
/// </summary>
public struct GoalData {
  public string playerName;
  public string abilityId;
  public string goalId;
  public int time;

  public GoalData(string playerName, string abilityId, string goalId, int time) {
    this.playerName = playerName;
    this.abilityId = abilityId;
    this.goalId = goalId;
    this.time = time;
  }
}
