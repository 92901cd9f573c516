using UnityEngine;

/// <summary>
/// The player's bike, on the motor prefabs. Speeds are kept in the game's metres per second;
/// speedKmh shows them as km/h (GlobalConfig.MS_TO_KMH_FACTOR).
/// </summary>
public class BikeControlEx : MonoBehaviour
{
    public static BikeControlEx instance;

    public VehicleCfgInfo _curVehicleCfg;

    public float halfWidth = 0.25f;
    public float frontLength = 1f;
    public float backLength = 1f;
    // Seconds to reach the top speed from standstill, from the bike's acceleration.
    public float accelerateTime;
    // Sideways speed at full tilt: the bike's handling.
    public float tiltSpeed;
    public float endBrake = 10f;

    public Vector3 cameraOffset = new Vector3(0, 2.6f, -6.5f);
    public float cameraFollowX = 5f;

    private float _speed;
    private bool _end;
    private Transform _trans;
    private Transform _cam;

    public bool crash { get; private set; }

    public bool Iscrash { get; set; }

    public float maxSpeed { get; private set; }

    public Vector3 position
    {
        get { return _trans.position; }
    }

    public float posX
    {
        get { return _trans.position.x; }
    }

    public float posZ
    {
        get { return _trans.position.z; }
    }

    public float speedKmh
    {
        get { return _speed * GlobalConfig.MS_TO_KMH_FACTOR; }
    }

    private void Awake()
    {
        instance = this;
        _trans = transform;
        // The bike in use, as LevelManager.OnEnterLevel picks it: a bike lent for the run rides at
        // its top values, the player's own at those of its upgrade levels.
        VehicleInfo owned = null;
        if (PlayerData.instance.newBie || PlayerData.instance.newBieBuyMotor)
        {
            _curVehicleCfg = VehicleManager.instance.GetNewBieVehicleInfo();
        }
        else if (GaragePanel.IsTryUseCar)
        {
            _curVehicleCfg = VehicleManager.instance.GetVehicleInfo(GaragePanel.TryUseCarId);
        }
        else if (PlayerData.instance.UseFreeBike)
        {
            _curVehicleCfg = VehicleManager.instance.GetFreeVehicleInfo();
        }
        else if (PlayerData.instance.onLuckyTask)
        {
            _curVehicleCfg = VehicleManager.instance.GetVehicleInfo(PlayerData.instance.luckyMotorId);
        }
        else
        {
            _curVehicleCfg = VehicleManager.instance.GetVehicleInfo(PlayerData.instance.curUseVehicle);
            owned = PlayerData.instance.curVehicle;
        }
        maxSpeed = Attribute(0, owned) * GlobalConfig.oneOverMsToKmhFactor;
        // 6 s to the top speed at acceleration 20, 12 s at 10.
        accelerateTime = 120f / Attribute(1, owned);
        tiltSpeed = Attribute(2, owned);
    }

    /// <summary>
    /// Attribute i (0 speed in km/h, 1 acceleration, 2 handling) of the bike: start + level x
    /// (max - start) / max level for the owned bike, the max for one lent.
    /// </summary>
    private float Attribute(int i, VehicleInfo owned)
    {
        VehicleCfgInfo cfg = _curVehicleCfg;
        if (owned == null)
        {
            return cfg.maxAttr[i];
        }
        return cfg.startAttr[i] + owned.attrLevel[i] * (cfg.maxAttr[i] - cfg.startAttr[i]) / cfg.maxLevelAttr[i];
    }

    private void Start()
    {
        _cam = Camera.main.transform;
        ResetCamera();
        Gesture.onDraggingEvent += OnDragging;
    }

    private void OnDestroy()
    {
        Gesture.onDraggingEvent -= OnDragging;
        if (instance == this)
        {
            instance = null;
        }
    }

    private bool canSteer
    {
        get { return GameStateManager.state == GameState.Running && !crash && !_end && !LevelManager.instance.isOnCountDown; }
    }

    private void OnDragging(DragInfo info)
    {
        if (canSteer && GameStateManager.controllerType == ControllerType.Touch)
        {
            // A drag across the whole screen width crosses the whole road.
            Steer(info.delta.x * (GlobalConfig.RIGHT_BORDER_TERRAIN - GlobalConfig.LEFT_BORDER_TERRAIN) / Screen.width);
        }
    }

    private void Steer(float dx)
    {
        Vector3 pos = _trans.position;
        pos.x = Mathf.Clamp(pos.x + dx, GlobalConfig.LEFT_BORDER_TERRAIN + halfWidth, GlobalConfig.RIGHT_BORDER_TERRAIN - halfWidth);
        _trans.position = pos;
    }

    private void Update()
    {
        if (_end)
        {
            // Past the finish the bike rolls on and slows to a stop.
            _speed = Mathf.Max(0, _speed - endBrake * Time.deltaTime);
            _trans.position += new Vector3(0, 0, _speed * Time.deltaTime);
        }
        else if (canSteer)
        {
            _speed = Mathf.Min(maxSpeed, _speed + maxSpeed / accelerateTime * Time.deltaTime);
            if (GameStateManager.controllerType == ControllerType.GSensor)
            {
                Steer(Input.acceleration.x * tiltSpeed * Time.deltaTime);
            }
            _trans.position += new Vector3(0, 0, _speed * Time.deltaTime);
            CheckCrash();
        }
        PlaceCamera(Mathf.Min(1, cameraFollowX * Time.deltaTime));
    }

    private void CheckCrash()
    {
        VehicleObject[] cars = FindObjectsOfType<VehicleObject>();
        for (int i = 0; i < cars.Length; i++)
        {
            VehicleObject car = cars[i];
            if (Mathf.Abs(car.posX - posX) < car.halfWidth + halfWidth
                && posZ + frontLength > car.posZ - car.backLength
                && posZ - backLength < car.posZ + car.frontLength)
            {
                Crash(car);
                return;
            }
        }
    }

    private void Crash(VehicleObject car)
    {
        crash = true;
        Iscrash = true;
        _speed = 0;
        car.hasBeenHit = true;
        GameStateManager.state = GameState.Finished;
        SoundManger.instance.PlayCrashSound();
        LevelManager.instance.OnBikeCrash();
        UIManager.instance.hud.PlayCrashEffect();
        UIManager.instance.hud.GameOver(true);
    }

    /// <summary>
    /// The speed to give back after a revive, from the km/h the HUD showed.
    /// </summary>
    public float GetCurMoveSpeed(string speedText)
    {
        return float.Parse(speedText) * GlobalConfig.oneOverMsToKmhFactor;
    }

    /// <summary>
    /// Puts the bike back on the road after a revive: clears the cars around it, rides on at no
    /// less than the given speed (m/s) and lets the run go on.
    /// </summary>
    public void Reset(float speed)
    {
        crash = false;
        _speed = Mathf.Max(_speed, speed);
        VehicleObject[] cars = FindObjectsOfType<VehicleObject>();
        for (int i = 0; i < cars.Length; i++)
        {
            if (cars[i].posZ > posZ - 10f && cars[i].posZ < posZ + 30f)
            {
                cars[i].Deactivate(cars[i].isActive);
            }
        }
        GameStateManager.state = GameState.Running;
    }

    public void ResetCamera()
    {
        PlaceCamera(1);
    }

    private void PlaceCamera(float xBlend)
    {
        Vector3 target = _trans.position + cameraOffset;
        target.x = Mathf.Lerp(_cam.position.x, target.x, xBlend);
        _cam.position = target;
    }

    /// <summary>
    /// The level is passed: no more steering or crashes; the bike rolls to a stop.
    /// </summary>
    public void ShowEnd()
    {
        _end = true;
    }
}
