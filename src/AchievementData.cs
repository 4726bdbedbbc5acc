/// <summary>
/// Holds only the id string of one achievement.
/// </summary>
public class AchievementData {
    public string id;

    public AchievementData(string id) {
        this.id = id;
    }
}
