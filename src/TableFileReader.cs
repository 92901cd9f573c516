using UnityEngine;

/// <summary>
/// Reads a tab-separated table from Resources.
/// </summary>
public static class TableFileReader
{
    /// <summary>
    /// Drops the first headerRows lines; with skipComments, blank lines and lines starting with '#' too.
    /// </summary>
    public static DataTable ReadTableFileFromRes(string path, bool skipComments, int headerRows = 0)
    {
        DataTable table = new DataTable();
        TextAsset asset = Resources.Load<TextAsset>(path);
        if (asset == null)
        {
            Debug.LogError("No table " + path);
            return table;
        }
        string[] lines = asset.text.Replace("\r", "").Split('\n');
        for (int i = headerRows; i < lines.Length; i++)
        {
            string line = lines[i];
            if (skipComments && (line.Trim().Length == 0 || line.StartsWith("#")))
            {
                continue;
            }
            table.rows.Add(line.Split('\t'));
        }
        return table;
    }
}
