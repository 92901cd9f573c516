using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lucky wheel's sectors, read from Cfg/Lucky (one header line; id, multiple, weight).
/// </summary>
public static class LuckyConfig
{
    private static List<LuckyInfo> _infos = new List<LuckyInfo>();

    public static void Load()
    {
        _infos.Clear();
        DataTable dt = TableFileReader.ReadTableFileFromRes("Cfg/Lucky", true, 1);
        for (int i = 0; i < dt.rows.Count; i++)
        {
            LuckyInfo info = new LuckyInfo();
            info.id = dt.GetInt(i, 0);
            info.multiple = dt.GetInt(i, 1);
            info.weight = dt.GetInt(i, 2);
            _infos.Add(info);
        }
    }

    /// <summary>
    /// Draws a sector with a chance of its weight over the total; null when none is loaded.
    /// </summary>
    public static LuckyInfo RandomLuckyInfo()
    {
        int total = 0;
        for (int i = 0; i < _infos.Count; i++)
        {
            total += _infos[i].weight;
        }
        int roll = Random.Range(0, total);
        for (int i = 0; i < _infos.Count; i++)
        {
            roll -= _infos[i].weight;
            if (roll < 0)
            {
                return _infos[i];
            }
        }
        return null;
    }
}
