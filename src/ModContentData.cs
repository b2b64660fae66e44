/// <summary>
/// One item of a mod file: its content type, its name and its '/'-separated data string.
/// </summary>
public class ModContentData
{
    public string contentType;
    public string name;
    public string data;

    public ModContentData() { }

    public ModContentData(string contentType, string name, string data)
    {
        this.contentType = contentType;
        this.name = name;
        this.data = data;
    }
}
