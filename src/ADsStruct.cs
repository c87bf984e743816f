/// <summary>
/// Holds one name string paired with one integer value as public fields.
/// </summary>
public class ADsStruct
{
    public string ADsName;
    public int ADsValue;
}
