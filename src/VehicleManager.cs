/*
 * Loads vehicle rows and per-level upgrade cost rows from two resource tables in Awake, keeps them
 * in two lists, and answers queries over them. Lookups scan a list from the start and return the
 * first match, or null when none matches. Several checks combine these rows with the player's
 * saved gold, bought vehicles, gloves, experience level and current stage to decide whether
 * upgrade, purchase or gold-package prompts apply. Awake must run before any query, because the
 * lists are filled only there. LoadPreviewModel builds a display copy of a vehicle under a tagged
 * parent object.
 */
using UnityEngine;
using System.Collections.Generic;

public class VehicleManager : MonoBehaviour {
    public const string VEHICLE_CFG = "Cfg/Vehicle";
    public const string LEVEL_UP_CFG = "Cfg/VehicleLevelUp";
    /// <summary>
    /// Row order matters: GetFreeVehicleInfo treats the row at position i-1 as vehicle number i,
    /// and GetNewBieVehicleInfo reads a fixed position.
    /// </summary>
    public List<VehicleCfgInfo> _vehicleInfos = new List<VehicleCfgInfo>();
    private List<VehicleLevelUpInfo> _levelUpInfos = new List<VehicleLevelUpInfo>();

    public static VehicleManager instance {
        get { return TSingletonn<VehicleManager>.Instance; }
    }

    private void Awake()
    {
        LoadVehicleCfgs();
        LoadVehicleLevelUp();
    }

    private void LoadVehicleCfgs()
    {
        DataTable dataTable = TableFileReader.ReadTableFileFromRes(VEHICLE_CFG, true, 1);
        Debug.Log("车辆数" + dataTable.rows.Count);
        for (int i = 0; i < dataTable.rows.Count; ++i)
        {
            VehicleCfgInfo cfg = new VehicleCfgInfo();
            // col advances after every read, so the reads must follow the table's column order:
            // id, name, three interleaved triples, then gold, life, level, prefab and bill.
            int col = 0;
            cfg.id = dataTable.GetInt(i, col++);
            cfg.name = dataTable.GetString(i, col++);
            int attrCount = 3;
            // The triples are grouped per attribute rather than per kind: attribute 0 reads
            // columns 2, 3 and 4 as start, max and max level, attribute 1 reads columns 5 to 7,
            // and attribute 2 reads columns 8 to 10. Gold therefore comes from column 11.
            for (int j = 0; j < attrCount; j++) {
                cfg.startAttr[j] = dataTable.GetFloat(i, col++);
                cfg.maxAttr[j] = dataTable.GetFloat(i, col++);
                cfg.maxLevelAttr[j] = dataTable.GetInt(i, col++);
            }
            cfg.gold = dataTable.GetInt(i, col++);
            cfg.life = dataTable.GetInt(i, col++);
            cfg.level = dataTable.GetInt(i, col++);
            cfg.prefab = dataTable.GetString(i, col++);
            cfg.bill = dataTable.GetInt(i, col++);
            _vehicleInfos.Add(cfg);
        }
    }

    private void LoadVehicleLevelUp()
    {
        DataTable dataTable = TableFileReader.ReadTableFileFromRes(LEVEL_UP_CFG, true, 2);
        for (int i = 0; i < dataTable.rows.Count; ++i)
        {
            VehicleLevelUpInfo cfg = new VehicleLevelUpInfo();
            // Columns are id and level, then one gold cost per attribute in columns 2 to 4.
            int col = 0;
            cfg.id = dataTable.GetInt(i, col++);
            cfg.level = dataTable.GetInt(i, col++);
            for (int j = 0; j < 3; j++)
            {
                cfg.consumeGold[j] = dataTable.GetInt(i, col++);
            }
            _levelUpInfos.Add(cfg);
        }
    }

    public VehicleCfgInfo GetVehicleInfo(int id)
    {
        for (int i = 0; i < _vehicleInfos.Count; ++i)
        {
            if (_vehicleInfos[i].id == id)
            {
                return _vehicleInfos[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Asks PlayerData about vehicle numbers 1 to Count and keeps the highest bought id. It returns
    /// 1 even when nothing is bought; for example, bought vehicles 1, 3 and 4 give 4.
    /// </summary>
    public int GetBestBikeOfBoughtID() {
        int id = 1;
        for (int i = 0; i < _vehicleInfos.Count; ++i)
        {
            VehicleInfo info = PlayerData.instance.GetBoughtVehicle(i + 1);
            if(info != null && info.id > id) {
                id = info.id;
            }
        }
        return id;
    }

    /// <summary>
    /// Returns true only for a non-novice player whose best bike is too slow for the current stage,
    /// when no novice purchase has been made, and who cannot afford the next step up.
    /// </summary>
    public bool IsShowGlodPackage() {
        if (PlayerData.instance.newBie || PlayerData.instance.newBieBuyMotor) {
            return false;
        }
        int maxBikeId = GetBestBikeOfBoughtID();
        VehicleCfgInfo currentVehicleCfg = GetVehicleInfo(maxBikeId);
        VehicleInfo currentVehicle = PlayerData.instance.GetBoughtVehicle(maxBikeId);
        // Speed is interpolated linearly by upgrade level. For example, start 100, max 200, max
        // level 10 and current level 4 give 100 + 4 * 100 / 10 = 140.
        float speedAttribute = currentVehicleCfg.startAttr[0] + currentVehicle.attrLevel[0] * (currentVehicleCfg.maxAttr[0] - currentVehicleCfg.startAttr[0]) / currentVehicleCfg.maxLevelAttr[0];
        LevelInfo levelInfo = LevelManager.instance.GetLevelFromGroup(PlayerData.instance.curLevel);
        if (speedAttribute < levelInfo.minSpeed && !PlayerData.instance.noviceIap) {
            // When the best bike is the last vehicle, the next step is a speed upgrade. Otherwise
            // the next step is buying the vehicle with the following id.
            if (maxBikeId == _vehicleInfos.Count) {
                 int speedLevel = currentVehicle.attrLevel[0];
                 VehicleLevelUpInfo toLevelUpInfo0 = instance.GetLevelUpInfo(maxBikeId, speedLevel + 1);
                 // With no row for the next level, for example at maximum level, no package is
                 // offered.
                 if (toLevelUpInfo0 != null) {
                     int upGoldCost = toLevelUpInfo0.consumeGold[0];
                     if (PlayerData.instance.gold < toLevelUpInfo0.consumeGold[0]) {
                         return true;
                     }
                 }
            } else {
                VehicleCfgInfo nextInfo = GetVehicleInfo(maxBikeId + 1);
                if (PlayerData.instance.gold < nextInfo.gold) {
                    return true;
                }
            }
        }
        return false;
    }

    public VehicleCfgInfo GetNewBieVehicleInfo()
    {
        // Fixed eighth row; List indexing throws if fewer than eight rows were loaded.
        return _vehicleInfos[7];
    }

    public VehicleCfgInfo GetFreeVehicleInfo()
    {
        // Checks vehicle numbers after the one in use, skips number 5, and returns the first one
        // not yet bought, or null.
        for (int i = PlayerData.instance.curUseVehicle+1; i <= _vehicleInfos.Count; ++i)
        {
            if(i != 5)
            {
                VehicleInfo vInfo = PlayerData.instance.GetBoughtVehicle(i);
                if (vInfo == null)
                {
                    VehicleCfgInfo info = _vehicleInfos[i - 1];
                    if (info != null)
                        return info;
                }
            }
        }
        return null;
    }

    public VehicleCfgInfo GetVehicleInfoWithPlayerExp()
    {
        // Returns the first vehicle whose unlock level equals the player's level exactly, or null.
        int lv = PlayerExpManager.instance.GetPlayerLever();
        for (int i = 0; i < _vehicleInfos.Count; ++i)
        {
            if (_vehicleInfos[i].level == lv)
            {
                return _vehicleInfos[i];
            }
        }
        return null;
    }

    public float GetMaxAttributeFromALL(int whichAttr)
    {
        // Only index whichAttr is compared, so the result is the largest maxAttr for that
        // attribute. Starting from 0, it stays 0 for an empty list, an index outside 0 to 2, or
        // values that are all negative.
        float result = 0;
        for (int i = 0; i < _vehicleInfos.Count; i++)
	    {
            for (int j = 0; j < 3; ++j)
            {
                if (j == whichAttr)
                {
                    if (_vehicleInfos[i].maxAttr[j] > result)
                    {
                        result = _vehicleInfos[i].maxAttr[j];
                    }
                }
            }
	    }
        return result;
    }

    public VehicleLevelUpInfo GetLevelUpInfo(int id, int level)
    {
        for (int i = 0; i < _levelUpInfos.Count; ++i)
        {
            if (_levelUpInfos[i].id == id && _levelUpInfos[i].level == level)
            {
                return _levelUpInfos[i];
            }
        }
        return null;
    }

    public bool canLevelUpCurVehicle
    {
        // The checks short-circuit in this order, so later checks are skipped once one succeeds.
        get { return CanUpGrade() || CanBuyCar() || CanBuyGlove();}
    }

    public bool CanUpGrade() {
        if (PlayerData.instance.newBie || PlayerData.instance.newBieBuyMotor) {
            return false;
        }
        // Each attribute is checked against the row for its own next level. For example, speed at
        // level 2 looks up (id, 3) and compares gold with that row's consumeGold[0].
        VehicleInfo info = PlayerData.instance.curVehicle;
        for (int i = 0; i < 3; i++)
        {
            int level = info.attrLevel[i];
            VehicleLevelUpInfo toLevelUpInfo = VehicleManager.instance.GetLevelUpInfo(info.id, level+1);
            if (toLevelUpInfo != null && PlayerData.instance.gold >= toLevelUpInfo.consumeGold[i])
            {
                return true;
            }
        }
        return false;
    }

    public bool CanBuyCar()
    {
        int count = VehicleManager.instance._vehicleInfos.Count;
        // Vehicle ids 1, 3 and 10 are never offered. Every other id needs to be unbought,
        // affordable with current gold, and at or below the player's level.
        for (int i = 1; i <= count; i++ )
        {
            if (i != 1 && i != 3 && i != 10) {
                VehicleCfgInfo vehicleInfo = VehicleManager.instance.GetVehicleInfo(i);
                VehicleInfo boughtVehicle = PlayerData.instance.GetBoughtVehicle(vehicleInfo.id);
                if (boughtVehicle == null && PlayerData.instance.gold >= vehicleInfo.gold && PlayerExpManager.instance.GetPlayerLever() >= vehicleInfo.level)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool CanBuyGlove()
    {
        int count = GloveManager.instance._gloveInfos.Count;
        // Glove ids are taken as 1 to the glove count. Any unbought glove whose price the player
        // can afford counts.
        for (int i = 1; i <= count; i++)
        {
            GloveCfgInfo cfgInfo = GloveManager.instance.GetGloveInfo(i);
            GloveCfgInfo boughtGlove = PlayerData.instance.GetBoughtGlove(cfgInfo.id);
            if (boughtGlove == null && PlayerData.instance.gold >= cfgInfo.price)
            {
                return true;
            }
        }
        return false;
    }

    public GameObject LoadPreviewModel(VehicleCfgInfo cfg, Vector3 angles)
    {
        // The prefab path is "Model/Vehicle/" + prefab + "_preview".
        GameObject model = Instantiate(Resources.Load("Model/Vehicle/" + cfg.prefab + "_preview")) as GameObject;
        // The prefab's own world position and rotation are captured before reparenting and
        // reapplied as local values. Its authored offset therefore becomes relative to the object
        // tagged PreviewParent, which must exist.
        Vector3 position = model.transform.position;
        Vector3 rotaion = model.transform.eulerAngles;
        model.transform.parent = GameObject.FindGameObjectWithTag("PreviewParent").transform;
        model.transform.localPosition = position;
        // Only the yaw comes from angles; the prefab's pitch and roll are kept.
        rotaion.y = angles.y;
        model.transform.localEulerAngles = rotaion;
        model.transform.localScale = Vector3.one;
        return model;
    }
}
