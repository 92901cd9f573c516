using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the traffic of a level: cars from Resources/Model/Vehicle, activated ahead of the bike in
/// the lanes of the TrafficSegment and reused once VehicleObject deactivates them.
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

    public int activeTrafficVehicleCount { get; set; }

    private TrafficSegment _segment;
    private List<VehicleObject> _vehicles = new List<VehicleObject>();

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

    private void Update()
    {
        // One car a frame until the road holds MAX_SPAWN_COUNT.
        if (GameStateManager.state == GameState.Running && activeTrafficVehicleCount < GlobalConfig.MAX_SPAWN_COUNT)
        {
            SpawnVehicle();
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
