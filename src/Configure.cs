/// <summary>
/// The game's settings.
/// </summary>
public class Configure
{
    public static Configure Instance = new Configure();

    public bool VR = true;
    public bool ManualDrilling = true;
    public string ActiveLevel;
}
