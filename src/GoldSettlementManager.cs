/*
 * Loads the gold settlement table once, in the first instance's Awake, into a list of rows holding
 * id, name and coefficient. There is no lookup method; the list is public and is reached through
 * the singleton.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoldSettlementInfo
{
	public int id { get; set; }
	public string name { get; set; }
	public float coefficient { get; set; }
}

public class GoldSettlementManager : MonoBehaviour
{
	/// <summary>
	/// Path of the gold settlement table.
	/// </summary>
	public const string GOLD_SETTLEMENT_CFG = "Cfg/GoldSettlement";
	static GoldSettlementManager _instance;
	public List<GoldSettlementInfo> _goldSettlementInfoList = new List<GoldSettlementInfo>();

	public static GoldSettlementManager instance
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
			LoadGoldSettlementManagerCfgs();
		}
	}

	void LoadGoldSettlementManagerCfgs()
	{
		DataTable dt = TableFileReader.ReadTableFileFromRes(GOLD_SETTLEMENT_CFG, true, 1);
		for (int iRow = 0; iRow < dt.rows.Count; iRow++)
		{
			GoldSettlementInfo info = new GoldSettlementInfo();
			int i = 0;
			// Columns are read in the order id, name, coefficient through the incrementing index,
			// so the table's columns must follow that order.
			info.id = dt.GetInt(iRow, i++, 0);
			info.name = dt.GetString(iRow, i++, string.Empty);
			info.coefficient = dt.GetFloat(iRow, i++, 0.0f);
			_goldSettlementInfoList.Add(info);
		}
	}
}
