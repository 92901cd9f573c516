using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Rows of text cells; a missing or empty cell reads as the given default.
/// </summary>
public class DataTable
{
    public List<string[]> rows = new List<string[]>();

    public string GetString(int row, int col, string def = "")
    {
        string[] cells = rows[row];
        return col < cells.Length && cells[col].Length > 0 ? cells[col] : def;
    }

    public int GetInt(int row, int col, int def = 0)
    {
        string cell = GetString(row, col, null);
        return cell == null ? def : int.Parse(cell, CultureInfo.InvariantCulture);
    }

    public float GetFloat(int row, int col, float def = 0f)
    {
        string cell = GetString(row, col, null);
        return cell == null ? def : float.Parse(cell, CultureInfo.InvariantCulture);
    }
}
