using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class EquipmentTests
{
    static ImplementController Hitched(LevelController LC)
    {
        VehicleController tractor = Play.Drive(LC);
        LC.IC.ButtonConnectImplement();
        return tractor.connected_implement;
    }

    // A trigger box on the implement, at a place in the world.
    static T Trigger<T>(ImplementController owner, Vector3 at) where T : Component
    {
        GameObject area = Level.Make(owner.name + " Area", at, owner.transform);
        Level.Box(area, Vector3.one, true);
        area.AddComponent<ParticleSystem>();
        return area.AddComponent<T>();
    }

    [Fact]
    public void AnImplementsFrameFlattensCropWeighsWearsAndGoesHome()
    {
        LevelController LC = Play.Start();
        ImplementController trailer = Hitched(LC);
        FieldController field = LC.FieldControllers[5];
        Vector3 wheel = trailer.VP.wheels[0].transform.position;
        int x = Mathf.FloorToInt(wheel.x - 256f), z = Mathf.FloorToInt(wheel.z - 256f);
        field.crop_grid[x, z] = 500;
        field.crop_grid[x + 5, z] = 500;
        trailer.storage = trailer.max_storage;
        trailer.is_active = true;
        trailer.dirt_level = 2f;
        Level.Run(1f);
        Assert.Equal(1f, trailer.dirt_level);
        Assert.Equal(0, field.crop_grid[x, z]);
        Assert.Equal(500, field.crop_grid[x + 5, z]);
        Assert.Equal(5000f, trailer.rb.mass, 0);
        Assert.Equal(32f, trailer.age, 0);
        Assert.Equal(trailer.drag_active_increase, trailer.rb.drag);

        trailer.transform.position = new Vector3(1024f, 26f, 300f);
        Play.Frame();
        Assert.Equal(Level.home, trailer.transform.position);
        Assert.Contains("Livestock Trailer was sent home", LC.IC.message_array_messages.Values);
        Play.NoErrors();
    }

    [Fact]
    public void SecondHitchTakesOnlyAllowedPairingsInReach()
    {
        LevelController LC = Level.Build();
        ImplementController tank = Level.AddImplement("Anhydrous Tank", Level.home + new Vector3(2f, 0f, -39.2f), ImplementController.EquipmentType.anhydrous_trailer, ImplementController.HitchType.tongue);
        ImplementController first = Hitched(Play.Start(LC));
        first.equipment_type = ImplementController.EquipmentType.planter;
        Play.Frame();
        Assert.Null(first.nearby_trailer);
        first.equipment_type = ImplementController.EquipmentType.fert_spreader;
        Play.Frame();
        Assert.Same(tank, first.nearby_trailer);
        tank.equipment_type = ImplementController.EquipmentType.cultivator;
        Play.Frame();
        Assert.Null(first.nearby_trailer);
        first.equipment_type = ImplementController.EquipmentType.harvester;
        tank.crop_type = FieldController.CropType.silage;
        Play.Frame();
        Assert.Same(tank, first.nearby_trailer);
        tank.transform.position += new Vector3(0f, 0f, -1f);
        Play.Frame();
        Assert.Null(first.nearby_trailer);
    }

    [Fact]
    public void LoaderMovesWhenDrivenAndStopsAtItsLimits()
    {
        LevelController LC = Play.Start();
        LoaderController loader = LC.Vehicles[0].LoaderControls;
        CrossPlatformInputManager.SetAxis("Loader_Y", 1f);
        Level.Run(0.5f);
        Assert.Equal(0f, loader.loader_angle);
        Play.Drive(LC);
        Level.Run(1f);
        Assert.InRange(loader.loader_angle, 19f, 22f);
        Level.Run(2f);
        Assert.Equal(45f, loader.loader_arms_joint.spring.targetPosition);
        CrossPlatformInputManager.SetAxis("Loader_X", 1f);
        Level.Run(5f);
        Assert.Equal(170f, loader.bucket_attacher_joint.spring.targetPosition);
        Assert.Equal(30f, loader.z_bar.localEulerAngles.x, 0);
    }

    [Fact]
    public void LoaderAnglesGoToOtherPlayersAtMostFourTimesASecond()
    {
        // A client who drives works the loader and sends its angles.
        LevelController LC = Play.Join();
        CrossPlatformInputManager.SetAxis("Loader_Y", 1f);
        LoaderController client_loader = Play.Drive(LC).LoaderControls;
        PhotonNetwork.sent.Clear();
        Level.Run(1f);
        Assert.InRange(client_loader.loader_angle, 19f, 22f);
        Assert.InRange(PhotonNetwork.sent.Count(r => r.method == "SyncLoaderPosition"), 3, 4);

        LC = Level.Build();
        LC.IC.HostGameNameInput.text = "Alice";
        LC.IC.HostMPGame();
        Level.Run(0.2f);
        LoaderController loader = Play.Drive(LC).LoaderControls;
        PhotonNetwork.sent.Clear();
        Level.Run(1f);
        Assert.InRange(PhotonNetwork.sent.Count(r => r.method == "SyncLoaderPosition" && (PhotonTargets)r.target == PhotonTargets.Others), 3, 4);

        PhotonPlayer bob = PhotonNetwork.PlayerJoins("Bob");
        PhotonView loader_view = loader.GetComponent<PhotonView>();
        loader_view.TransferOwnership(bob);
        loader_view.Receive(bob, "SyncLoaderPosition", 30f, 60f);
        Level.Run(0.5f);
        Assert.InRange(loader.loader_angle, 9f, 11f);
        Level.Run(1.5f);
        Assert.Equal(30f, loader.loader_angle);
        Assert.Equal(60f, loader.bucket_angle);
    }

    [Fact]
    public void ADumpingBucketFillsASpreaderWithRoom()
    {
        LevelController LC = Play.Start();
        VehicleController tractor = LC.Vehicles[0];
        ImplementController spreader = Level.AddImplement("Spreader", Level.home + new Vector3(30f, 0f, 0f), ImplementController.EquipmentType.fert_spreader, ImplementController.HitchType.tongue);
        Trigger<ManureTrigger>(spreader, tractor.LoaderControls.bucket_attacher_joint.transform.position).IC = spreader;
        BucketController bucket = tractor.GetComponent<BucketController>();
        bucket.bucket_fill = 5f;
        tractor.LoaderControls.bucket_angle = 170f;
        Level.Run(0.5f);
        Assert.Equal(5, spreader.storage);
        Assert.Equal(0f, bucket.bucket_fill);
        Assert.False(bucket.dumping);

        bucket.bucket_fill = 5f;
        spreader.storage = spreader.max_storage;
        Level.Run(0.5f);
        Assert.Equal(5f, bucket.bucket_fill);
        Assert.Equal(spreader.max_storage, spreader.storage);
        Play.NoErrors();
    }

    [Fact]
    public void APumpDrainsTheHogBarnIntoATankerThatEmptiesIntoAReceiver()
    {
        LevelController LC = Play.Start();
        ImplementController pump_cart = Hitched(LC);
        ImplementController tanker = Level.AddImplement("Tanker", Level.home + new Vector3(30f, 0f, 0f), ImplementController.EquipmentType.trailer, ImplementController.HitchType.tongue);
        Vector3 spot = Level.home + new Vector3(40f, 0f, 0f);
        LiquidManureLoadTrigger pump = Trigger<LiquidManureLoadTrigger>(pump_cart, spot);
        pump.is_pump = true;
        pump.HBC = LC.HBC;
        pump.IC = pump_cart;
        pump.PS = pump.GetComponent<ParticleSystem>();
        LiquidManureLoadTrigger tank = Trigger<LiquidManureLoadTrigger>(tanker, spot);
        tank.IC = tanker;
        tank.PS = tank.GetComponent<ParticleSystem>();
        tanker.max_storage = 80;
        Level.Run(0.1f);
        Assert.Equal(70, LC.HBC.manure_level);
        Assert.Equal(30, tanker.storage);
        Assert.True(pump.PS.isPlaying);
        Level.Run(0.5f);
        Assert.Equal(20, LC.HBC.manure_level);
        Assert.Equal(80, tanker.storage);
        Level.Run(1.1f);
        Assert.False(pump.PS.isPlaying);

        tanker.storage = 0;
        LC.IC.ButtonDisconnectImplement();
        Level.Run(0.2f);
        Assert.Equal(20, LC.HBC.manure_level);

        pump.gameObject.SetActive(false);
        tanker.storage = 25;
        tank.is_manure_tanker = true;
        ImplementController receiver = Level.AddImplement("Receiver", Level.home + new Vector3(50f, 0f, 0f), ImplementController.EquipmentType.fert_spreader, ImplementController.HitchType.tongue);
        Trigger<LiquidManureLoadTrigger>(receiver, spot).IC = receiver;
        Level.Run(0.3f);
        Assert.Equal(5, tanker.storage);
        Assert.Equal(20, receiver.storage);
        Play.NoErrors();
    }

    [Fact]
    public void GatesRaiseTheirLoadPromptWhileTheTrailerStands()
    {
        LevelController LC = Play.Start();
        ImplementController trailer = Hitched(LC);
        InterfaceController IC = LC.IC;
        (MonoBehaviour building, int gate, int area)[] gates = { (LC.HBC, 0, 0), (LC.HBC, 1, 1), (LC.DFC, 0, 2), (LC.FLC, 0, 3), (LC.FLC, 1, 4), (LC.BC, 0, 5), (LC.BC, 1, 6), (LC.BC, 2, 7), (LC.LYC, 0, 99) };
        foreach ((MonoBehaviour building, int gate, int area) in gates)
        {
            trailer.transform.position = building.transform.GetChild(gate).position;
            Play.Frame();
            Assert.True(IC.buttonLoadLivestock.activeSelf);
            Assert.Equal(area, IC.loading_menu_animals_area_selection);
        }
        Assert.Null(LC.LYC.TC);
        trailer.transform.position = Level.home;
        Play.Frame();
        Assert.False(IC.buttonLoadLivestock.activeSelf);

        trailer.transform.Cast<Transform>().First(t => t.name == "Load Area").name = "Trailer Gate";
        trailer.transform.position = LC.HBC.transform.GetChild(1).position;
        Play.Frame();
        Assert.False(IC.buttonLoadLivestock.activeSelf);
    }

    [Fact]
    public void EquipmentOptionsArriveOnAClient()
    {
        LevelController LC = Play.Join();
        VehicleController tractor = LC.Vehicles[0];
        ImplementController trailer = Assert.Single(LC.Implements);
        LC.MC.photonView.Receive(PhotonNetwork.masterClient, "SyncVehicleEO", tractor.PV.viewID, 2, 1, false, true, true);
        LC.MC.photonView.Receive(PhotonNetwork.masterClient, "SyncImplementEO", trailer.PV.viewID, 1, true, true);
        Level.Run(0.1f);
        Assert.Equal(Color.green, tractor.EO.body.material.color);
        Assert.True(tractor.EO.wheel_sets[1].activeSelf && !tractor.EO.wheel_sets[0].activeSelf);
        Assert.False(tractor.loader_attached || tractor.LoaderControls.gameObject.activeSelf);
        Assert.True(tractor.EO.fuel_tank.activeSelf && tractor.EO.tracks.activeSelf);
        Assert.Equal(Color.red, trailer.EO.body.material.color);
        Assert.True(trailer.is_seedfert && trailer.EO.tracks.activeSelf);
        Play.NoErrors();
    }
}
