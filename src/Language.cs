/*
 * Holds localized texts and gameplay tips read from two resource tables, and looks them up by id
 * in the language set through SetLanguage. The single instance is created on first access, which
 * loads both tables at that point.
 */
using UnityEngine;
using System.Collections.Generic;

public class Language 
{
    private static Language _instance;
    private LaunguageType _type;

    /// <summary>
    /// 文本列表
    /// </summary>
    public List<LanguageInfo> _infos = new List<LanguageInfo>();

    /// <summary>
    /// 游戏中小贴士
    /// </summary>
    public List<LanguageInfo> _tipsInfos = new List<LanguageInfo>();

    public static Language instance
    {
        get 
        {
            if (_instance == null)
            {
                _instance = new Language();
                _instance.Load();
                _instance.LoadPlayTips();
            }

            return _instance; 
        }
    }


    /// <summary>
    /// 读取配置表
    /// </summary>
    public void Load()
    {
        // Each row is read as an id in the first column, followed by one text per language in the
        // next two columns.
        DataTable dtable = TableFileReader.ReadTableFileFromRes("Cfg/Language", true);

        for (int i = 0; i < dtable.rows.Count; i++)
        {
            LanguageInfo info = new LanguageInfo();
            int index = 0;

            info.id = dtable.GetInt(i, index++, 0);

            for (int j = 0; j < 2; j++)
            {
                info.contents[j] = dtable.GetString(i, index++, string.Empty);
            }
            _infos.Add(info);
        }
    }

    public void LoadPlayTips()
    {
        DataTable dtable = TableFileReader.ReadTableFileFromRes("Cfg/tip", true);

        for (int i = 0; i < dtable.rows.Count; i++)
        {
            LanguageInfo info = new LanguageInfo();
            int index = 0;

            info.id = dtable.GetInt(i, index++, 0);

            for (int j = 0; j < 2; j++)
            {
                info.contents[j] = dtable.GetString(i, index++, string.Empty);
            }
            _tipsInfos.Add(info);
        }
    }

    /// <summary>
    /// 设置语言选项
    /// </summary>
    public void SetLanguage(LaunguageType type)
    {
        _type = type;
    }
    
    /// <summary>
    /// 根据ID获取当前语言包的文本
    /// </summary>
    public string GetText(int id)
    {
        // A linear search that returns the first row with a matching id. (int)_type must be 0 or 1
        // because contents has two slots, and _type keeps its enum default until SetLanguage runs.
        // An unknown id returns an empty string.
        for (int i = 0; i < _infos.Count; i++)
        {
            if (_infos[i].id == id)
            {
                return _infos[i].contents[(int)_type];
            }
        }

        return string.Empty;
    }

    public string GetTipsText(int id)
    {
        for (int i = 0; i < _tipsInfos.Count; i++)
        {
            if (_tipsInfos[i].id == id)
            {
                return _tipsInfos[i].contents[(int)_type];
            }
        }

        return string.Empty;
    }
}
