using System.Collections.Generic;

/// <summary>
/// A text resource as rows: a row a line, fields split by tabs, empty lines skipped.
/// </summary>
public class MTextReader
{
    public string[][] Array;

    public MTextReader(string text)
    {
        List<string[]> rows = new List<string[]>();
        foreach (string line in text.Split('\n'))
        {
            string row = line.TrimEnd('\r');
            if (row.Length > 0)
            {
                rows.Add(row.Split('\t'));
            }
        }
        Array = rows.ToArray();
    }
}
