/// <summary>
/// A travel event: its texts, the results it gives by default and the actions the player picks
/// from.
/// </summary>
public class BaseEvent
{
    public enum PreviewType { Empty, Planet, Station, Ship }

    public string name;
    public float baseChance;
    public PreviewType previewType;
    public string[] mainTexts;
    public Result[] defaultResults;
    public eventAction[] availableActions;
}
