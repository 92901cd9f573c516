/*
 * Loads the glove table from resources once, in the first instance's Awake, into a list of rows
 * holding id, name, price and texture. It looks gloves up by id. Later instances change neither
 * the singleton nor the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class GloveCfgInfo
{
	public int id { get; set; }
	public string name { get; set; }
	public int price { get; set; }
	public string texture { get; set; }
}

public class GloveManager : MonoBehaviour
{
	public const string GLOVE_CFG = "Cfg/glove";
	static GloveManager _instance;
	public List<GloveCfgInfo> _gloveInfos = new List<GloveCfgInfo>();

	public static GloveManager instance
	{
		get
		{
			return _instance;
		}
	}

	void Awake ()
	{
		if (_instance == null)
		{
			_instance = this;
			LoadGloveCfgs();
		}
	}

	void LoadGloveCfgs()
	{
		DataTable dt = TableFileReader.ReadTableFileFromRes(GLOVE_CFG, true, 1);
		for (int iRow = 0; iRow < dt.rows.Count; iRow++)
		{
			GloveCfgInfo info = new GloveCfgInfo();
			int i = 0;
			// Columns are read in a fixed order through the incrementing index i, so the table's
			// columns must run id, name, price, texture.
			info.id					= dt.GetInt(iRow, i++, 0);
			info.name				= dt.GetString(iRow, i++, string.Empty);
			info.price				= dt.GetInt(iRow, i++, 0);
			info.texture			= dt.GetString(iRow, i++, string.Empty);

			_gloveInfos.Add(info);
		}
	}
	
	public GloveCfgInfo GetGloveInfo(int id)
	{
		// Linear search that returns the first row with a matching id, or null if none matches.
		// With duplicate ids, the later rows are never returned.
		for (int i = 0; i < _gloveInfos.Count; i++)
		{
			if (_gloveInfos[i].id == id)
			{
				return _gloveInfos[i];
			}
		}
		return null;
	}
}
