/// <summary>
/// The text of a script line as it is shown: the script's \n escape becomes a line break.
/// </summary>
public class ShowText
{
    public static string processText(string text)
    {
        return text.Replace("\\n", "\n");
    }
}
