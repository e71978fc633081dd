// The engine's part of the game: the level that the scene would hold, built in code, and the
// frames that the engine would run. No scene file or art is loaded: the HUD's objects and sprites
// are blank placeholders named after their fields.
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Utility;

public static class Level
{
    public static readonly Vector3 home = new Vector3(296.761f, 26f, 331.376f);
    public static LevelController LC;

    public static LevelController Build()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        PhotonNetwork.Reset();
        CrossPlatformInputManager.Reset();
        InControl.InputManager.ActiveDevice = new InControl.InputDevice();

        GameObject level = Make("LevelController", Vector3.zero);
        level.tag = "LevelController";
        level.SetActive(false);
        LC = level.AddComponent<LevelController>();
        LC.IC = level.AddComponent<InterfaceController>();
        LC.IC.LC = LC;
        LC.MC = level.AddComponent<MultiplayerController>();
        LC.MC.LC = LC;
        LC.MC.photonView = level.AddComponent<PhotonView>();
        LC.MC.multiplayer_version = "1.0";
        LC.MC.field_timer_length = 2f;
        LC.MC.weather_timer_length = 10f;
        LC.weather = level.AddComponent<WeatherSystem>();
        LC.weather.LoadTime();
        LC.PlayerMoney = 100000f;
        level.SetActive(true);

        LC.Player = Make("Player", home + new Vector3(0f, 0f, -30f));
        GameObject camera = Make("Main Camera", LC.Player.transform.position + new Vector3(0f, 5f, -10f));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        LC.ExternalCamera = camera.AddComponent<SmoothFollow>();
        LC.ExternalCamera.target = LC.Player.transform;
        Serialized(LC.ExternalCamera, "rotationDamping", 3f);
        Serialized(LC.ExternalCamera, "heightDamping", 2f);

        for (int column = 0; column < 4; column++)
        {
            for (int row = 0; row < 4; row++)
            {
                GameObject field = Make("Field " + (4 * column + row), new Vector3(column * 256f, 0f, row * 256f));
                field.AddComponent<PhotonView>();
                FieldController FC = field.AddComponent<FieldController>();
                FC.purchase_transform = Make("Purchase Point", field.transform.position + new Vector3(128f, 26f, 120f), field.transform).transform;
                FC.purchase_price = 20000f;
                LC.FieldControllers[4 * column + row] = FC;
            }
        }
        LC.FieldControllers[1].is_purchased = true;

        LC.DFC = Building<DairyFarmController>("Dairy", new Vector3(200f, 26f, 200f), 1);
        LC.HBC = Building<HogBarnController>("Hog Barn", new Vector3(200f, 26f, 240f), 2);
        LC.FLC = Building<FeedLotController>("Feed Lot", new Vector3(200f, 26f, 280f), 2);
        LC.BC = Building<BarnController>("Barn", new Vector3(240f, 26f, 200f), 3);
        LC.DFC.purchase_transform = Make("Purchase Point", new Vector3(195f, 26f, 200f), LC.DFC.transform).transform;
        LC.HBC.purchase_transform = Make("Purchase Point", new Vector3(195f, 26f, 240f), LC.HBC.transform).transform;
        LC.FLC.purchase_transform = Make("Purchase Point", new Vector3(195f, 26f, 280f), LC.FLC.transform).transform;
        LC.DFC.purchase_price = LC.HBC.purchase_price = LC.FLC.purchase_price = 50000f;
        LC.HBC.manure_level = 100;
        LC.LYC = Building<LivestockYardController>("Livestock Yard", new Vector3(840f, 14.5f, 165f), 1);
        LC.LYC.money_symbol = Make("Money Symbol", new Vector3(845f, 15f, 175f), LC.LYC.transform).transform;
        LC.LYC.money_symbol_hay = Make("Money Symbol Hay", new Vector3(850f, 15f, 175f), LC.LYC.transform).transform;

        LC.grain_platform = Make("Grain Platform", new Vector3(260f, 26f, 260f)).AddComponent<GrainPlatform>();
        LC.DLC = Make("Dealership", new Vector3(350f, 26f, 350f)).AddComponent<DealershipController>();
        LC.CropDusterPlane = Make("Crop Duster Plane", new Vector3(500f, 80f, 500f)).transform;
        LC.CropDusterPlane.gameObject.SetActive(false);
        LC.fuel_point = Make("Fuel Pump", home + new Vector3(20f, 0f, -30f)).transform;
        LC.fertilizer_point = Make("Fertilizer Tank", home + new Vector3(30f, 0f, -30f)).transform;
        LC.hydrant_point = Make("Hydrant", home + new Vector3(0f, 0f, -20f)).transform;
        LC.water = Make("Water", new Vector3(600f, 20f, 600f)).transform;
        LC.water_height_summer = 20f;
        LC.water_height_winter = 19f;
        LC.WoodsOneLogTreesRoot = Woods("Woods One", new Vector3(400f, 26f, 400f), 3);
        LC.WoodsTwoLogTreesRoot = Woods("Woods Two", new Vector3(450f, 26f, 450f), 2);

        AddVehicle("Tractor", home + new Vector3(2f, 0f, -30f));
        AddImplement("Livestock Trailer", home + new Vector3(2f, 0f, -34.6f), ImplementController.EquipmentType.trailer, ImplementController.HitchType.tongue);
        FillInterface(LC.IC);
        return LC;
    }

    // Sets a private field that the scene would have saved.
    public static void Serialized(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    public static GameObject Make(string name, Vector3 position, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = position;
        return go;
    }

    // A box collider, a trigger when asked.
    public static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    // A building whose gates are load triggers numbered from 0.
    static T Building<T>(string name, Vector3 position, int gates) where T : MonoBehaviour
    {
        GameObject building = Make(name, position);
        T controller = building.AddComponent<T>();
        for (int i = 0; i < gates; i++)
        {
            GameObject gate = Make(name + " Load Area " + i, position + new Vector3(5f, 0f, i * 10f), building.transform);
            Box(gate, new Vector3(3f, 2f, 3f), true);
            LivestockTrigger LT = gate.AddComponent<LivestockTrigger>();
            LT.barn_number = i;
            LT.DFC = controller as DairyFarmController;
            LT.HBC = controller as HogBarnController;
            LT.FLC = controller as FeedLotController;
            LT.BC = controller as BarnController;
            LT.LYC = controller as LivestockYardController;
        }
        return controller;
    }

    // Trees grow larger along the row: small, medium, then large logs.
    static Transform Woods(string name, Vector3 position, int trees)
    {
        Transform root = Make(name, position).transform;
        for (int i = 0; i < trees; i++)
        {
            Make("Tree " + i, position + new Vector3(i * 8f, 0f, 0f), root).transform.localScale = Vector3.one * (0.8f + 0.5f * i);
        }
        return root;
    }

    // The parts every vehicle and implement has: body, wheels, network view, options.
    static GameObject Equipment(string name, Vector3 position, int wheels)
    {
        GameObject go = Make(name, position);
        go.SetActive(false);
        go.AddComponent<Rigidbody>().mass = 3000f;
        go.AddComponent<PhotonView>();
        VehicleParent VP = go.AddComponent<VehicleParent>();
        VP.wheels = new Wheel[wheels];
        for (int i = 0; i < wheels; i++)
        {
            VP.wheels[i] = Make("Wheel " + i, position + new Vector3(i % 2 == 0 ? -1f : 1f, 0f, i < 2 ? -1f : 1f), go.transform).AddComponent<Wheel>();
        }
        EquipmentOptions EO = go.AddComponent<EquipmentOptions>();
        EO.body = go.AddComponent<MeshRenderer>();
        EO.wheel_sets = new[] { Make("Wheel Set 0", position, go.transform), Make("Wheel Set 1", position, go.transform) };
        EO.wheel_sets[1].SetActive(false);
        EO.tracks = Make("Tracks", position, go.transform);
        EO.tracks.SetActive(false);
        return go;
    }

    public static VehicleController AddVehicle(string name, Vector3 position)
    {
        GameObject go = Equipment(name, position, 4);
        VehicleController VC = go.AddComponent<VehicleController>();
        VC.hitches = new[] { Make("Rear Hitch", position + new Vector3(0f, 0.5f, -2.5f), go.transform).transform, Make("Front Hitch", position + new Vector3(0f, 0.5f, 2.5f), go.transform).transform };
        VC.max_fuel_level = 200f;
        VC.fuel_level = 200f;
        VC.loader_attached = true;
        EquipmentOptions EO = go.GetComponent<EquipmentOptions>();
        EO.saved_loader = true;
        EO.fuel_tank = Make("Fuel Tank", position, go.transform);
        EO.fuel_tank.SetActive(false);
        go.AddComponent<BucketController>().bucket_size = 100f;

        GameObject loader = Make("Loader", position + new Vector3(0f, 1f, 2f), go.transform);
        loader.AddComponent<PhotonView>();
        LoaderController loader_controls = loader.AddComponent<LoaderController>();
        loader_controls.attachment_point = Make("Attachment Point", position + new Vector3(0f, 0.5f, 4f), loader.transform).transform;
        loader_controls.z_bar = Make("Z Bar", position + new Vector3(0f, 1.5f, 2.5f), loader.transform).transform;
        loader_controls.loader_arms_joint = Make("Arms", position + new Vector3(0f, 1.5f, 2f), loader.transform).AddComponent<HingeJoint>();
        loader_controls.loader_arms_joint.limits = new JointLimits { min = -10f, max = 45f };
        GameObject bucket = Make("Bucket", position + new Vector3(0f, 0.5f, 4f), loader.transform);
        loader_controls.bucket_attacher_joint = bucket.AddComponent<HingeJoint>();
        loader_controls.bucket_attacher_joint.limits = new JointLimits { min = -45f, max = 170f };
        Box(bucket, new Vector3(2f, 1f, 1f), false);
        loader_controls.loader_speed = 20f;
        loader_controls.bucket_speed = 40f;
        loader_controls.z_bar_max_angle = 30f;
        loader_controls.z_bar_max_angle_bucket = 170f;
        VC.LoaderControls = loader_controls;
        go.SetActive(true);
        return VC;
    }

    public static ImplementController AddImplement(string name, Vector3 position, ImplementController.EquipmentType type, ImplementController.HitchType hitch_type)
    {
        GameObject go = Equipment(name, position, 2);
        ImplementController IC = go.AddComponent<ImplementController>();
        IC.equipment_type = type;
        IC.hitch_type = hitch_type;
        IC.hitch = Make("Hitch", position + new Vector3(0f, 0.5f, 2f), go.transform).transform;
        IC.wagon_hitch = Make("Wagon Hitch", position + new Vector3(0f, 0.5f, -2.5f), go.transform).transform;
        IC.attachment_rb = go.GetComponent<Rigidbody>();
        IC.max_storage = 1000;
        IC.mass_storage_increase = 2000f;
        IC.body_smr = go.GetComponent<MeshRenderer>();
        IC.drag_active_increase = 0.5f;
        if (type == ImplementController.EquipmentType.trailer)
        {
            go.AddComponent<TrailerController>();
            IC.max_animals = 10;
            GameObject load_area = Make("Load Area", position, go.transform);
            Box(load_area, new Vector3(2f, 2f, 4f), true);
            load_area.AddComponent<LivestockTrigger>().is_trailer = true;
        }
        go.SetActive(true);
        return IC;
    }

    // What the scene wires into the HUD: every unset object, component and sprite field gets a
    // blank placeholder named after it; menu pages start closed.
    static void FillInterface(InterfaceController IC)
    {
        GameObject throttle = Make("ThrottleSlider", Vector3.zero);
        IC.ThrottleSlider = throttle.AddComponent<Slider>();
        IC.ThrottleSliderScript = throttle.AddComponent<ThrottleSlider>();
        IC.ThrottleSliderScript.position = 0.5f;
        IC.ThrottleSliderScript.top_position = 0.9f;
        IC.ThrottleSlider.value = 0.5f;
        IC.map_field_tiles = new Image[16];
        for (int i = 0; i < 16; i++)
        {
            IC.map_field_tiles[i] = Make("Map Tile " + i, Vector3.zero).AddComponent<Image>();
        }
        foreach (FieldInfo f in typeof(InterfaceController).GetFields())
        {
            if (f.GetValue(IC) != null)
            {
                continue;
            }
            if (f.FieldType == typeof(GameObject))
            {
                f.SetValue(IC, new GameObject(f.Name));
            }
            else if (typeof(Component).IsAssignableFrom(f.FieldType))
            {
                f.SetValue(IC, new GameObject(f.Name).AddComponent(f.FieldType));
            }
            else if (f.FieldType == typeof(Sprite))
            {
                f.SetValue(IC, new Sprite { name = f.Name });
            }
        }
        foreach (GameObject page in new[] { IC.MenuMarketPanel, IC.ServicesPanel, IC.DLCPanel, IC.settings_panel, IC.MapEquipmentPanel })
        {
            page.transform.parent = IC.MenuPanel.transform;
        }
        // The add-on page holds its buy buttons and owned markers; other buttons and labels show
        // when the HUD turns them on.
        foreach (FieldInfo f in typeof(InterfaceController).GetFields())
        {
            if (f.GetValue(IC) is GameObject go && f.Name != "DLCPanel" && (f.Name.StartsWith("button") || f.Name.StartsWith("label") || f.Name.StartsWith("lebel") || f.Name.StartsWith("DLC")))
            {
                go.SetActive(f.Name.StartsWith("buttonDLC"));
                if (f.Name.Contains("DLC"))
                {
                    go.transform.parent = IC.DLCPanel.transform;
                }
            }
        }
        foreach (GameObject closed in new[] { IC.MenuPanel, IC.DealershipPanel, IC.LivestockLoadPanel, IC.MultiplayerMatchDLCPanel, IC.loading_image, IC.choose_tractor_panel })
        {
            closed.SetActive(false);
        }
    }

    public static void Run(float seconds, float frame = 1f / 30f)
    {
        for (float t = 0f; t < seconds - 1e-4f; t += frame)
        {
            Engine.RunFrame(frame);
        }
    }
}
