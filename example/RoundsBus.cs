// The buses' prefabs: for each bus, the head (segment1: the driven body with its wheels, drive,
// boost, segments and camera targets), the middle segment (segment2) and the tail (segment3).
// The head stands on four wheel probes (BL/BR/FL/FR) with its pivot at its back, on the ground;
// its body box reaches 9 m ahead. A segment's pivot is at its front, its box reaches back 9.5 m,
// so the segments that the game lays 10 m apart along the trail never overlap.
using BusNames;
using UnityEngine;

public static partial class Rounds {
    const int PlayerLayer = 9, FollowerLayer = 12;

    /// <summary>The bus table: name, cost in credits, display name.</summary>
    static readonly (BusName bus, int credits, string display)[] buses = {
        (BusName.TRANSIT, 0, "Transit"), (BusName.SCHOOL, 300, "School Bus"), (BusName.PARTY, 1000, "Party Bus"),
        (BusName.CLUSTERTRUCK, 2500, "Clustertruck"), (BusName.DRAGON, 5000, "Dragon"), (BusName.LONDONBUS, 8000, "London Bus"),
    };

    static void buildBuses() {
        var list = new BusPrefab[buses.Length];
        for (int i = 0; i < buses.Length; i++) {
            var (name, credits, display) = buses[i];
            list[i] = new BusPrefab {
                name = name, credits = credits, displayName = display, image = StandIn.Blank.Sprite(display),
                segment1 = BusHead(Make.Prefab("Bus " + display), name),
                segment2 = segment("Segment " + display, name),
                segment3 = segment("Tail " + display, name),
            };
        }
        Assets.Buses.prefabs = list;
    }

    /// <summary>
    /// Makes go a driveable bus head of that type (the online part adds its networking to a copy of
    /// this). TRANSIT is a TransitBus (coloured at start), PARTY a PartyBus, the others a plain Bus.
    /// </summary>
    public static GameObject BusHead(GameObject go, BusName type) {
        var t = go.transform;
        go.layer = PlayerLayer;
        var rb = go.AddComponent<Rigidbody>();
        rb.mass = 1000;
        rb.drag = 0.5f;
        var body = go.AddComponent<BoxCollider>();
        body.center = new Vector3(0, 2.1f, 4.5f);
        body.size = new Vector3(3, 3, 9);
        Make.Go("COM", t, new Vector3(0, 0.5f, 7.5f));
        foreach (var (wheel, x, z) in new[] { ("BL", -1.2f, 1.5f), ("BR", 1.2f, 1.5f), ("FL", -1.2f, 7.5f), ("FR", 1.2f, 7.5f) }) {
            var w = Make.Go(wheel, t, new Vector3(x, 0.5f, z)).AddComponent<WheelCollider>();
            w.radius = 0.5f;
            Make.Go(wheel + " Wheel", w.transform);
        }
        var wheels = go.AddComponent<BusWheels>();
        var audio = Make.Add<BusVehicleAudio>("VehicleAudio", t);
        audio.pitchCurve = AnimationCurve.Linear(0, 0, 1, 1);
        audio.screechCurve = AnimationCurve.Linear(0, 0, 1, 1);
        var drive = go.AddComponent<NetworkDrive>();
        drive.config = Assets.ClassicDrive;
        drive.wheels = wheels;
        drive.sound = audio;
        drive.steeringWheel = Make.Go("SteeringWheel", t, new Vector3(-0.8f, 2.5f, 8)).transform;
        var boost = go.AddComponent<NetworkBoost>();
        boost.particle = Make.Go("BoostFlame", t).AddComponent<ParticleSystem>();
        boost.busVehicleAudio = audio;
        var segments = go.AddComponent<SegmentManager>();
        segments.busPrefabs = Assets.Buses;
        segments.lastEndPoint = Make.Go("End", t, new Vector3(0, 1.4f, 0));
        go.AddComponent<NetworkSegmentMover>();
        go.AddComponent<NetworkSegment>();
        Bus bus;
        if (type == BusName.TRANSIT) {
            var transit = go.AddComponent<TransitBus>();
            transit.dynamicMaterialSources = new[] { new Material(Shader.Find("Standard")), new Material(Shader.Find("Standard")) };
            bus = transit;
        } else bus = type == BusName.PARTY ? go.AddComponent<PartyBus>() : go.AddComponent<Bus>();
        bus.type = type;
        bus.sparks = Make.Go("Sparks", t).AddComponent<ParticleSystem>();
        bus.entrance = Make.Go("Entrance", t, new Vector3(1.5f, 1, 7)).transform;
        var sounds = Make.Add<BusAudio>("Horn", t);
        sounds.clips = Make.Asset<BusAudioClips>("BusAudioClips");
        sounds.clips.clipGentle = new[] { Make.Clip("Bump1"), Make.Clip("Bump2") };
        sounds.clips.clipRough = new[] { Make.Clip("Crash1"), Make.Clip("Crash2") };
        sounds.clips.specialHonks = new[] { Make.Clip("Honk1"), Make.Clip("Honk2"), Make.Clip("Honk3") };
        bus.sounds = sounds;
        var targets = go.AddComponent<CameraTargets>();
        targets.targetRb = rb;
        targets.firstPersonTarget = Make.Go("FirstPerson", t, new Vector3(-0.8f, 3, 8.5f)).transform;
        targets.thirdPersonTarget = Make.Go("ThirdPerson", t, new Vector3(0, 4, 4)).transform;
        var pivot = Make.Go("CameraPivot", t, new Vector3(0, 4, 4)).transform;
        targets.cameraArm = Make.Go("CameraArm", pivot, new Vector3(0, 6, -22)).transform;
        targets.cinematicTarget = Make.Go("Cinematic", t, new Vector3(14, 5, 16)).transform;
        targets.cinematicTarget.localRotation = Quaternion.Euler(10, -120, 0);
        // the garage's drive-in (destroys itself in a round)
        var ai = go.AddComponent<BusSelectAI>();
        ai.driveConfig = Assets.LobbyDrive;
        StandIn.Animations.SetDefaultState(go.AddComponent<Animator>(), "Stay");
        return go;
    }

    static GameObject segment(string name, BusName type) {
        var go = Make.Prefab(name);
        go.layer = FollowerLayer;
        var rb = go.AddComponent<Rigidbody>();
        rb.isKinematic = true;
        rb.useGravity = false;
        var box = go.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 2.1f, -5);
        box.size = new Vector3(3, 3, 9);
        var part = go.AddComponent<BusSegment>();
        part.type = type;
        part.articulationBone = Make.Go("Bone", go.transform, new Vector3(0, 1.4f, 1));
        part.end = Make.Go("End", go.transform, new Vector3(0, 1.4f, -10));
        part.lookAtTail = Make.Go("Tail", go.transform, new Vector3(0, 1.4f, -10)).transform;
        go.AddComponent<NetworkSegment>();
        go.AddComponent<Animator>();
        return go;
    }

    /// <summary>The GPS arrow over the bus: its mesh shows while it has a drop-off to point at.</summary>
    static GameObject gpsArrow() {
        var go = Make.Prefab("GPSArrow");
        go.AddComponent<GPSArrow>();
        Make.Go("Arrow", go.transform).AddComponent<MeshRenderer>();
        return go;
    }

    static NetworkDriveConfig drive(NetworkDriveConfig c, float maxSpeed, float minSpeed) {
        c.xDrag = 0.9f; c.xDriftDrag = 0.97f; c.yDrag = 1; c.zDrag = 1;
        c.maxSpeed = maxSpeed; c.minSpeed = minSpeed; c.maxMotor = 12; c.maxSteering = 45;
        c.airRollForce = 4; c.startSpeed = 15;
        return c;
    }
}
