/// <summary>
/// One choice of an event. battle is a map type, or -1 for no battle; success and fail actions are
/// indices of the editor's fixed secondary actions.
/// </summary>
public class eventAction
{
    public string name;
    public bool returnAction;
    public int battle;
    public int successChance;
    public MissionType[] possibleMissions;
    public EnemiesType[] possibleEnemies;
    public string[] baseTexts;
    public string[] successTexts;
    public string[] failTexts;
    public int[] successActions;
    public int[] failActions;
    public Result[] successResults;
    public Result[] failResults;
    public Result[] afterBattleResults;
}
