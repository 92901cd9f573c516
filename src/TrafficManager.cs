using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the traffic of a level: cars from Resources/Model/Vehicle, activated ahead of the bike in
/// the lanes of the TrafficSegment and reused once VehicleObject deactivates them, as many as the
/// level asks (between its minVehicles and maxVehicles). On Gold levels it also lays each section's
/// banknotes (param1) in its lanes; the bike collects one as it would hit a car there.
/// </summary>
public class TrafficManager : MonoBehaviour
{
    private static TrafficManager _instance;
    public static TrafficManager Instance
    {
        get { return _instance; }
    }

    public string[] carNames = { "Car01", "Car02", "Car03", "Car04", "Car05", "Car06" };
    public float minSpawnDistance = 100f;
    // Share of same-direction cars that may change lane once.
    public float laneChangeChance = 0.25f;
    public float banknoteHalfWidth = 1f;
    public float banknoteHalfLength = 1f;

    public int activeTrafficVehicleCount { get; set; }

    private TrafficSegment _segment;
    private List<VehicleObject> _vehicles = new List<VehicleObject>();
    private List<Transform> _banknotes = new List<Transform>();
    private int _vehicleCount;

    private void Awake()
    {
        _instance = this;
    }

    public void SetTrafficSegment(TrafficSegment segment)
    {
        _segment = segment;
    }

    public TrafficSegment GetTrafficSegment()
    {
        return _segment;
    }

    private void Start()
    {
        LevelInfo level = LevelManager.instance.curLevel;
        _vehicleCount = Mathf.Min(Random.Range(level.minVehicles, level.maxVehicles + 1), (int)GlobalConfig.MAX_SPAWN_COUNT);
        if (level.levelType == LevelType.Gold)
        {
            LayBanknotes(LevelManager.instance.GetLevelsFromGroup(level.group));
        }
    }

    private void Update()
    {
        // One car a frame until the road holds the level's count.
        if (GameStateManager.state == GameState.Running && activeTrafficVehicleCount < _vehicleCount)
        {
            SpawnVehicle();
        }
        if (GameStateManager.state == GameState.Running)
        {
            CollectBanknotes();
        }
    }

    // Each section's param1 banknotes, evenly along it, each in a lane drawn at random.
    private void LayBanknotes(List<LevelInfo> sections)
    {
        float start = 0;
        for (int i = 0; i < sections.Count; i++)
        {
            for (int k = 0; k < sections[i].param1; k++)
            {
                float z = start + (k + 0.5f) * sections[i].distance / sections[i].param1;
                GameObject note = Instantiate(Resources.Load<GameObject>("Model/Banknote"));
                note.name = "Banknote";
                note.transform.SetParent(transform);
                note.transform.position = new Vector3(_segment.lanes[Random.Range(0, _segment.lanes.Count)], 0, z);
                _banknotes.Add(note.transform);
            }
            start += sections[i].distance;
        }
    }

    // A banknote the bike overlaps (judged as BikeControlEx judges a crash into a car) is collected.
    private void CollectBanknotes()
    {
        BikeControlEx bike = BikeControlEx.instance;
        for (int i = _banknotes.Count - 1; i >= 0; i--)
        {
            Vector3 pos = _banknotes[i].position;
            if (Mathf.Abs(pos.x - bike.posX) < banknoteHalfWidth + bike.halfWidth
                && bike.posZ + bike.frontLength > pos.z - banknoteHalfLength
                && bike.posZ - bike.backLength < pos.z + banknoteHalfLength)
            {
                LevelManager.instance.AddGold();
                UIManager.instance.hud.PlayGoldEffect(pos);
                Destroy(_banknotes[i].gameObject);
                _banknotes.RemoveAt(i);
            }
        }
    }

    private void SpawnVehicle()
    {
        int oppositeCount = _segment.hasOppositeLanes ? _segment.oppositeLanes.Count : 0;
        int k = Random.Range(0, _segment.lanes.Count + oppositeCount);
        bool opposite = k >= _segment.lanes.Count;
        int lane = opposite ? k - _segment.lanes.Count : k;
        float z = BikeControlEx.instance.posZ + Random.Range(minSpawnDistance, (float)GlobalConfig.VIEW_RANGE);
        if (!IsLaneAvailableOnPoint(lane, opposite, z) || CountVehiclesNear(z) >= _segment.lanes.Count + oppositeCount - 1)
        {
            return;
        }
        float x = opposite ? _segment.oppositeLanes[lane] : _segment.lanes[lane];
        bool canChangeLane = !opposite && _segment.lanes.Count > 1 && Random.Range(0f, 1f) < laneChangeChance;
        GetFreeVehicle().Activate(lane, opposite, new Vector3(x, 0, z), canChangeLane);
    }

    private VehicleObject GetFreeVehicle()
    {
        for (int i = 0; i < _vehicles.Count; i++)
        {
            if (!_vehicles[i].isActive)
            {
                return _vehicles[i];
            }
        }
        GameObject prefab = Resources.Load<GameObject>("Model/Vehicle/" + carNames[Random.Range(0, carNames.Length)]);
        GameObject go = Instantiate(prefab);
        go.transform.SetParent(transform);
        VehicleObject vehicle = go.GetComponent<VehicleObject>();
        vehicle.trafficIndex = _vehicles.Count;
        _vehicles.Add(vehicle);
        return vehicle;
    }

    // Active cars, of either direction, within MIN_VEHICLE_DISTANCE of z: a full row would bar the road.
    private int CountVehiclesNear(float z)
    {
        int count = 0;
        for (int i = 0; i < _vehicles.Count; i++)
        {
            if (_vehicles[i].isActive && Mathf.Abs(_vehicles[i].posZ - z) < GlobalConfig.MIN_VEHICLE_DISTANCE)
            {
                count++;
            }
        }
        return count;
    }

    private static bool IsInLane(VehicleObject vehicle, int lane)
    {
        return lane >= 0 && (vehicle.laneId == lane || vehicle.occupyingLaneId == lane);
    }

    /// <summary>
    /// The nearest same-direction car ahead of frontZ in either lane the asking car holds: the gap
    /// to its back, its speed, and whether it has been hit (it is stopping).
    /// </summary>
    public void GetFrontVehicleDistanceAndSpeed(int trafficIndex, int laneId, int occupyingLaneId, float frontZ, out float distance, out float speed, out bool isStopped)
    {
        distance = float.MaxValue;
        speed = 0;
        isStopped = false;
        for (int i = 0; i < _vehicles.Count; i++)
        {
            VehicleObject other = _vehicles[i];
            if (i == trafficIndex || !other.isActive || other.isOnOppositeLane)
            {
                continue;
            }
            if (!IsInLane(other, laneId) && !IsInLane(other, occupyingLaneId))
            {
                continue;
            }
            if (other.posZ + other.frontLength <= frontZ)
            {
                continue;
            }
            float gap = Mathf.Max(0, other.posZ - other.backLength - frontZ);
            if (gap < distance)
            {
                distance = gap;
                speed = other.curSpeed;
                isStopped = other.hasBeenHit;
            }
        }
    }

    /// <summary>
    /// True when no car of that direction holds the lane within MIN_VEHICLE_DISTANCE of z.
    /// </summary>
    public bool IsLaneAvailableOnPoint(int lane, bool opposite, float z)
    {
        for (int i = 0; i < _vehicles.Count; i++)
        {
            VehicleObject other = _vehicles[i];
            if (other.isActive && other.isOnOppositeLane == opposite && IsInLane(other, lane)
                && Mathf.Abs(other.posZ - z) < GlobalConfig.MIN_VEHICLE_DISTANCE)
            {
                return false;
            }
        }
        return true;
    }
}
