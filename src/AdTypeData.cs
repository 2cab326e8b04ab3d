/// <summary>
/// Field names must match the JSON keys of the ad type the server returns.
/// </summary>
[System.Serializable]
public class AdTypeData
{
    public string banner_type;
    public string inst_type;
    public string nativead_type;
    public string videoad_type;
}
