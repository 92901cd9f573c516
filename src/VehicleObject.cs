/*
 * Runs one pooled traffic vehicle. Activate resets its state, puts it in a lane facing with or
 * against the player's bike, picks its speed and turns on night lights, and it adds to
 * TrafficManager's active count. Deactivate hides the vehicle, parks it far back and can subtract
 * from that count. For same-direction vehicles, FixedUpdate sets speed from the gap that
 * TrafficManager reports to the vehicle ahead, drives brake lights and indicators, and may start
 * one lane change while the vehicle is in a window ahead of the bike. Update moves the vehicle
 * along z, counts an overtake, and slides it sideways into the target lane.
 */
using UnityEngine;
using PathologicalGames;

public class VehicleObject : MonoBehaviour {
    
    /// <summary>
    /// Replaces the real speed whenever GlobalConfig.DEBUG is set, both in curSpeed and as the
    /// initial speed in Start.
    /// </summary>
    public float debugSpeed = 10f;
    public int id;
    /// <summary>
    /// frontLength sets the point from which the gap ahead is measured and is also used in the
    /// overtake check. halfWidth is part of the overtake width test. backLength is used only for
    /// gizmos.
    /// </summary>
    public float frontLength = 2f;
    public float backLength = 3f;
    public float halfWidth = 1.5f;
    public float minSwitchLineWait = 5f;
    public float maxSwitchLineWait = 10f;

    /**
     * -1 means not set
     */
    public int laneId = -1;
    
    /// <summary>
    /// Lane being entered during a lane change; it is -1 at other times and is cleared when the
    /// change ends.
    /// </summary>
    public int occupyingLaneId = -1;

    public bool isActive { get; set; }

    public bool canChangeLane { get; set; }

    /// <summary>
    /// Opposite-lane vehicles face 180 degrees, move toward -z, keep a fixed speed and skip
    /// FixedUpdate's driving logic.
    /// </summary>
    public bool isOnOppositeLane;

    /// <summary>
    /// Passed to TrafficManager so it can find the vehicle ahead of this one.
    /// </summary>
    public int trafficIndex;

    /// <summary>
    /// While set, the vehicle shows both indicators, lights its brake lights and loses speed until
    /// it stops.
    /// </summary>
    public bool hasBeenHit;

    private float _speed = 20f;
    public float curSpeed {
        get {
            if (GlobalConfig.DEBUG) {
                return debugSpeed;
            }
            return _speed;
        }
        set { _speed = value; }
    }

    /// <summary>
    /// Speed cap that acceleration approaches; set randomly in Activate.
    /// </summary>
    public float _targetSpeed = 16f;

    /// <summary>
    /// The vehicle is deactivated once it falls more than 50 units behind the bike or gets more
    /// than 450 units ahead.
    /// </summary>
    private float deactivationBackDistance = 50f;

    private float deactivationForwardDistance = 450f;

    /// <summary>
    /// Gaps shorter than this make the vehicle brake.
    /// </summary>
    private int slowDownDistance = 40;
    
    private bool _switchLine = true;

    private float _initSpeed;

    /// <summary>
    /// Setting this also sets the current speed and clears the overtake flag.
    /// </summary>
    public float initSpeed {
        get { return _initSpeed; }
        set {
            _initSpeed = value;
            _speed = _initSpeed;
            _overTake = false;
        }
    }

    /// <summary>
    /// Sideways speed in units per second, recomputed at each lane change.
    /// </summary>
    private float laneChangeSpeed = 0.8f;

    /// <summary>
    /// Lane changes start only while the vehicle is between these distances ahead of the bike.
    /// </summary>
    private float laneChangeMaxDistance = 120;

    private float laneChangeMinDistance = 20;

    /// <summary>
    /// Seconds per indicator on or off phase; chosen again at random on each activation.
    /// </summary>
    private float signalBlinkTime = 0.3f;

    private float throttleDamping = 10;

    private float throttlePower = 16;

    private float brakePower = 50;

    private SpawnPool _spawnPool;

    private Transform _playerTrans;

    private Transform _trans;
    public Transform trans
    {
        get { return _trans; }
        set { _trans = value; }
    }

    private float _prevSpeed;

    /// <summary>
    /// Collected from VehicleLight children in Awake. Indices 0 and 1 light while braking, 2 and 3
    /// are left and right indicators, and 4 to 6 are night lights, so at least seven are needed at
    /// night.
    /// </summary>
    private GameObject[] _lightObjs;

    private BikeControlEx _bike;
    
    private void Awake()
    {
        _trans = transform;
        VehicleLight[] lights = transform.GetComponentsInChildren<VehicleLight>();
        _lightObjs = new GameObject[lights.Length];
        for (int i = 0; i < lights.Length; ++i)
        {
            _lightObjs[i] = lights[i].gameObject;
            _lightObjs[i].SetActive(false);
        }
    }

	private void Start () {
        _bike = BikeControlEx.instance;
        _playerTrans = _bike.transform;

        if (GlobalConfig.DEBUG) {
            initSpeed = debugSpeed;
        }
	}
    
    private bool signalBlink = false;
    private bool isSignalingLeft = false;
    private bool isSignalingRight = false;
    private float signalBlinkTimer = 0;

    private float occupyingLaneX = 0f;
    
    private TrafficState trafficState;
    
    public int direction {
        get {
            if (GlobalConfig.DEBUG) {
                // Positive x gives 1 and zero or negative x gives -1. On a single-track level
                // outside debug mode, the result is always 1.
                return posX > 0 ? 1 : -1;
            } else {
                if (LevelManager.instance.curLevel.trackType == TrackType.Single) {
                    return 1;
                }
                return posX > 0 ? 1 : -1;
            }
        }
    }

    private float throttleVal = 0;

    private float brakeVal = 0;

    private bool _overTake;

    private bool _isMovingLeft;
    
    private bool _isMovingRight;

    private float _nextPos;

    public float posX
    {
        get { return _trans.localPosition.x; }
    }

    public float posY
    {
        get { return _trans.localPosition.y; }
    }

    public float posZ
    {
        get { return _trans.localPosition.z; }
    }

    public void SetPosition(Vector3 pos) {
        // Height is always forced to 0.01 whatever y the caller passes.
        pos.y = 0.01f;
        _trans.localPosition = pos;
    }

    private BikeControlEx motor {
        get { return BikeControlEx.instance; }
    }

    private bool _playLights = false;

    /// <summary>
    /// Resets all per-run state so a reused pooled instance starts fresh.
    /// </summary>
    public void Activate(int laneId, bool isOppositeLane, Vector3 pos, bool canChangeLane) {
        hasBeenHit = false;
        _overTake = false;
        this.laneId = laneId;
        this.canChangeLane = canChangeLane;
        trafficState = TrafficState.GoingForward;
        throttleVal = 0;
        brakeVal = 0;
        isSignalingLeft = false;
        isSignalingRight = false;
        occupyingLaneId = -1;
        occupyingLaneX = 0;
        isOnOppositeLane = isOppositeLane;
        signalBlink = false;
        signalBlinkTime = Random.Range(0.25f, 0.45f);

        // Vehicles that cannot change lanes keep the previous window values, which they never use.
        if (this.canChangeLane) {
            laneChangeMinDistance = 20;
            laneChangeMaxDistance = Random.Range(60f, 150f);
        }

        for (int i = 0; i < _lightObjs.Length; ++i)
        {
            _lightObjs[i].SetActive(false);
        }
        if (!isOppositeLane) {
            _trans.rotation = Quaternion.Euler(0, 0, 0);
            // Both bounds are ints, so this uses the integer overload, which excludes the upper
            // bound. A bike maxSpeed of 100 gives a target from 20 to 49.
            _targetSpeed = Random.Range((int)(motor.maxSpeed * 0.2), (int)(motor.maxSpeed * 0.5f));
            _speed = _targetSpeed;
        }
        else {
            _trans.rotation = Quaternion.Euler(0, 180, 0);
            // Oncoming vehicles always run at 50 scaled by GlobalConfig.oneOverMsToKmhFactor.
            _targetSpeed = 50 * GlobalConfig.oneOverMsToKmhFactor;
            _speed = _targetSpeed;
        }

        gameObject.SetActive(true);

        SetPosition(pos);
        // At night, lights 4 and 5 come on for same-direction vehicles and light 6 for oncoming
        // ones.
        if (LevelManager.instance.curLevel.sceneTime == SceneTime.Night)       
        {
            _lightObjs[4].SetActive(!isOppositeLane);
            _lightObjs[5].SetActive(!isOppositeLane);
            _lightObjs[6].SetActive(isOppositeLane);
        }
        isActive = true;
        // Every activation adds one; Deactivate with its default argument takes one away.
        TrafficManager.Instance.activeTrafficVehicleCount++;
    }

    public void Deactivate(bool decreaseVehicleCount = true) {
        hasBeenHit = false;
        _overTake = false;
        // The vehicle is parked at z -5000, far outside any active range.
        trans.localPosition = new Vector3(0,0.01f,-5000);
        gameObject.SetActive(false);
        isActive = false;
        // Passing false hides the vehicle without touching TrafficManager's count.
        if (decreaseVehicleCount)
        {
            TrafficManager.Instance.activeTrafficVehicleCount--;
        }
    }

    private void ProcessSignalLight()
    {
        // The timer grows in FixedUpdate. Each time it passes signalBlinkTime the phase flips, so
        // with 0.3 an indicator is on for 0.3 s and off for 0.3 s. An indicator is lit only when
        // its side is signaling and the phase is on.
        if(signalBlinkTimer > signalBlinkTime)
        {
            signalBlink = !signalBlink;
            if (isSignalingLeft && signalBlink)
            {
                if (!_lightObjs[2].activeSelf)
                {
                    _lightObjs[2].SetActive(true);
                }
            }
            else if (!isSignalingLeft || !signalBlink)
            {
                if (_lightObjs[2].activeSelf)
                {
                    _lightObjs[2].SetActive(false);
                }
            }
            if (isSignalingRight && signalBlink)
            {
                if (!_lightObjs[3].activeSelf)
                {
                    _lightObjs[3].SetActive(true);
                }
            }
            else if (!isSignalingRight || !signalBlink)
            {
                if (_lightObjs[3].activeSelf)
                {
                    _lightObjs[3].SetActive(false);
                }
            }
            signalBlinkTimer = 0;
        }
    }

    private void FixedUpdate()
    {
        signalBlinkTimer += Time.deltaTime;

        if (posZ < _bike.posZ - deactivationBackDistance || posZ > (_bike.posZ + deactivationForwardDistance)) {
            // Passing isActive means the count drops only for a vehicle that was still counted.
            Deactivate(isActive);
        }
        else {
            if (!isOnOppositeLane) {
                ProcessSignalLight();
                // Both values are cleared every step, so the brake lights reflect only this step's
                // decision. Throttle never builds up between steps: with a 0.02 s step it is 10 *
                // 0.02 = 0.2, which adds 0.2 * 16 * 0.02 = 0.064 speed per step.
                brakeVal = 0;
                throttleVal = 0;
                if (hasBeenHit)
                {
                    isSignalingLeft = true;
                    isSignalingRight = true;
                    brakeVal = 1;
                    // Loses 30 * oneOverMsToKmhFactor per second and stops at 0.
                    curSpeed = Mathf.Max(0, curSpeed - 30 * GlobalConfig.oneOverMsToKmhFactor * Time.deltaTime);
                }

                float distanceToFrontVehicle = 0;
                float frontVehicleSpeed = 0;
                bool isStoppedVehicle = false;
                // The gap is measured from the vehicle's nose at posZ + frontLength. Both the
                // current lane and any lane being entered are passed.
                TrafficManager.Instance.GetFrontVehicleDistanceAndSpeed(trafficIndex, laneId, occupyingLaneId, posZ + frontLength, out distanceToFrontVehicle, out frontVehicleSpeed, out isStoppedVehicle);
                if (isStoppedVehicle)
                {
                    // Behind a stopped vehicle, speed is set straight to the front vehicle's speed
                    // minus 1.2, never below 0.
                    curSpeed = Mathf.Max(0, frontVehicleSpeed - 0.3f * 4);
                }
                else
                {
                    if (distanceToFrontVehicle < slowDownDistance)
                    {
                        // Braking grows as the gap shrinks: 40 units gives 0, 20 units gives 0.65,
                        // and about 9.2 units or less gives full braking at 1.
                        brakeVal = Mathf.Clamp(1.3f - 0.0325f * distanceToFrontVehicle, 0, 1);
                        // The new speed is the larger of the front vehicle's speed minus 1.2 and
                        // the braked speed, so braking stops a little below the car ahead. When
                        // the car ahead is faster, speed can jump up to that value.
                        curSpeed = Mathf.Max(0, Mathf.Max(Mathf.Abs(frontVehicleSpeed) - 1.2f, Mathf.Abs(curSpeed) - brakeVal * brakePower * Time.deltaTime));
                    }
                    else
                    {
                        throttleVal = Mathf.Min(1, throttleVal + throttleDamping * Time.deltaTime);
                        curSpeed = Mathf.Min(Mathf.Abs(_targetSpeed), Mathf.Abs(curSpeed) + throttleVal * throttlePower * Time.deltaTime);
                    }
                }

                // Brake lights turn on at any brake value of 0.01 or more, including after a hit.
                if (brakeVal < 0.01f)
                {
                    _lightObjs[0].SetActive(false);
                    _lightObjs[1].SetActive(false);
                }
                else
                {
                    _lightObjs[0].SetActive(true);
                    _lightObjs[1].SetActive(true);
                }
                
                if (canChangeLane)
                {
                    float bikePosZ = _bike.posZ;
                    float vehiclePosZ = posZ;
                    if (vehiclePosZ > bikePosZ + laneChangeMinDistance && vehiclePosZ < bikePosZ + laneChangeMaxDistance)
                    {
                        var trafficSegment = TrafficManager.Instance.GetTrafficSegment();
                        // A vehicle in the last lane can only move left and one in lane 0 only
                        // right. Middle lanes pick a side at random, since Random.Range(0, 2)
                        // returns 0 or 1, but only when there are more than two lanes. Each move
                        // needs TrafficManager to report the target lane free at this z.
                        if(this.laneId == trafficSegment.lanes.Count - 1)
                        {
                            if (TrafficManager.Instance.IsLaneAvailableOnPoint(this.laneId - 1, false, vehiclePosZ))
                            {
                                StartChangingLane(this.laneId - 1, trafficSegment.lanes[this.laneId - 1]);
                                isSignalingLeft = true;
                            }
                        }
                        else if(this.laneId == 0)
                        {
                            if (TrafficManager.Instance.IsLaneAvailableOnPoint(1, false, vehiclePosZ))
                            {
                                StartChangingLane(1, trafficSegment.lanes[1]);
                                isSignalingRight = true;
                            }
                        }
                        else
                        {
                            if (trafficSegment.lanes.Count > 2)
                            {
                                if (Random.Range(0, 2) == 0)
                                {
                                    if (TrafficManager.Instance.IsLaneAvailableOnPoint(this.laneId - 1, false, vehiclePosZ))
                                    {
                                        Debug.Log("change laneid:" + this.laneId);
                                        StartChangingLane(this.laneId - 1, trafficSegment.lanes[this.laneId - 1]);
                                        isSignalingLeft = true;
                                    }
                                }
                                else
                                {
                                    if (TrafficManager.Instance.IsLaneAvailableOnPoint(this.laneId + 1, false, vehiclePosZ))
                                    {
                                        StartChangingLane(this.laneId + 1, trafficSegment.lanes[this.laneId + 1]);
                                        isSignalingRight = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Lane changes happen once per activation, because canChangeLane stays false until Activate.
    /// Sideways speed follows forward speed: 20 gives 0.003 * 20 + 0.53 = 0.59, and it reaches the
    /// 1.2 cap from about 223.
    /// </summary>
    private void StartChangingLane(int targetLaneId, float targetX) {
        trafficState = TrafficState.ChangingLane;
        occupyingLaneId = targetLaneId;
        occupyingLaneX = targetX;
        canChangeLane = false;
        laneChangeSpeed = Mathf.Clamp(0.003f * curSpeed + 0.53f, 0.5f, 1.2f);
    }
    
    private void Update() {
        if (GameStateManager.state == GameState.Finished)
            return;

        // The gap is taken before this frame's move. A negative value means the vehicle is behind
        // the bike.
        float distance = posZ - _bike.posZ;
        int factor = isOnOppositeLane ? -1 : 1;
        _trans.position += new Vector3(0, 0, factor * curSpeed * Time.deltaTime);

        float bikeSpeed = BikeControlEx.instance.speedKmh;
        // An overtake counts once per activation. It needs the bike at 100 or more, the vehicle
        // over 2 units behind but with its nose less than 3.5 behind, and a sideways gap under
        // both half widths plus 0.7. For example, 1.5 and 0.5 give a gap under 2.7.
        if (distance < -2 && !_overTake && bikeSpeed >= 100)
        {
            float lateralDist = posX - _bike.posX;
            if (Mathf.Abs(lateralDist) < halfWidth + _bike.halfWidth + 0.7f && (distance + frontLength) > -3.5f)
            {
                _overTake = true;
                Debug.Log("OVERTACKE");

                PlayerData.instance.totalOvertake++;
                UIManager.instance.hud.PlayOverTakeCar(true);
                // A negative sideways gap means the vehicle is to the bike's left.
                UIManager.instance.hud.PlayFloatEffect(lateralDist < 0);
            }

        }

        if (trafficState == TrafficState.ChangingLane) {
            if (laneId < occupyingLaneId) {
                // Moves x toward the target and snaps to it once reached or passed. It then takes
                // on the new lane and clears the indicators so the next step sees a settled
                // vehicle.
                trans.localPosition += new Vector3(laneChangeSpeed * Time.deltaTime, 0, 0);
                if (trans.localPosition.x >= occupyingLaneX) {
                    SetPosition(new Vector3(occupyingLaneX, 0, trans.localPosition.z));
                    trafficState = TrafficState.GoingForward;
                    laneId = occupyingLaneId;
                    occupyingLaneId = -1;
                    isSignalingLeft = false;
                    isSignalingRight = false;
                }
            }
            else if (laneId > occupyingLaneId) {
                trans.localPosition -= new Vector3(laneChangeSpeed * Time.deltaTime, 0, 0);
                if (trans.localPosition.x <= occupyingLaneX) {
                    SetPosition(new Vector3(occupyingLaneX, 0, trans.localPosition.z));
                    trafficState = TrafficState.GoingForward;
                    laneId = occupyingLaneId;
                    occupyingLaneId = -1;
                    isSignalingLeft = false;
                    isSignalingRight = false;
                }
            }
            else {
                // Equal lane ids end the change at once without moving sideways.
                trafficState = TrafficState.GoingForward;
                occupyingLaneId = -1;
                isSignalingLeft = false;
                isSignalingRight = false;
            }
        }
    }

    public void PlayLeftLight() {
        // Both methods share one toggle, so calling PlayLeftLight and then PlayRightLight turns
        // light 0 on and light 1 off.
        _playLights = !_playLights;
        _lightObjs[0].SetActive(_playLights);
    }

    public void PlayRightLight() {
        _playLights = !_playLights;
        _lightObjs[1].SetActive(_playLights);
    }

    private void OnDrawGizmos() {
        
        // Red marks the pivot, yellow the front length, black the back length, and blue the half
        // width toward -x.
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.position, 0.05f);

        Gizmos.color = Color.yellow;
        Gizmos.DrawLine(transform.position, transform.position + new Vector3(0, 0, frontLength));
        
        Gizmos.color = Color.black;
        Gizmos.DrawLine(transform.position, transform.position - new Vector3(0, 0, backLength));
        
        Gizmos.color = Color.blue;
        Gizmos.DrawLine(transform.position, transform.position + new Vector3(-halfWidth, 0, 0));
    }
}
