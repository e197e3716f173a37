/// <summary>
/// Two values: NONE as 0 and TEST as 1.
/// </summary>
public enum TestLoadingADMode
{
    NONE = 0,
    TEST = 1,
}
