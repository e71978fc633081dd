using System.Linq;
using UnityEngine;
using Xunit;

public class MultiplayerTests
{
    static LevelController Host(LevelController LC = null)
    {
        LC = LC ?? Level.Build();
        LC.IC.HostGameNameInput.text = "Alice";
        LC.IC.HostMPGame();
        Level.Run(0.2f);
        return LC;
    }

    [Fact]
    public void MasterSendsEachPlayersFieldTheWeatherAndOwners()
    {
        LevelController LC = Host();
        PhotonPlayer bob = PhotonNetwork.PlayerJoins("Bob"), cy = PhotonNetwork.PlayerJoins("Cy");
        Play.Frame();
        LC.MC.photonView.Receive(bob, "SyncPosWithMaster", new Vector3(2000f, 26f, 100f));
        FieldController far = LC.FieldControllers[12], farm = LC.FieldControllers[5];
        for (int i = 0; i < 256; i++)
        {
            for (int j = 0; j < 256; j++)
            {
                far.crop_grid[i, j] = (ushort)(100 * Random.Range(0, 11));
            }
        }
        farm.crop_grid[10, 10] = 300;
        PhotonNetwork.sent.Clear();
        LC.MC.field_timer = 0f;
        Level.Run(2.05f);
        SentRPC[] to_bob = PhotonNetwork.sent.Where(r => r.target == bob).ToArray();
        Assert.True(to_bob.Length > 1);
        Assert.All(to_bob, r => Assert.Same(far.PV, r.view));
        foreach (SentRPC chunk in to_bob)
        {
            LC.FieldControllers[13].PV.Receive(PhotonNetwork.player, chunk.method, chunk.args);
        }
        Assert.Equal(far.crop_grid, LC.FieldControllers[13].crop_grid);
        // Cy, new on his home field, gets its current tiles; the next round sends Bob his again.
        foreach (SentRPC chunk in PhotonNetwork.sent.Where(r => r.target == cy))
        {
            LC.FieldControllers[14].PV.Receive(PhotonNetwork.player, chunk.method, chunk.args);
        }
        Assert.Equal(farm.crop_grid, LC.FieldControllers[14].crop_grid);
        PhotonNetwork.sent.Clear();
        Level.Run(2.05f);
        Assert.Equal(to_bob.Length, PhotonNetwork.sent.Count(r => r.target == bob));

        LC.MC.weather_timer = LC.MC.weather_timer_length;
        Play.Frame();
        SentRPC weather = PhotonNetwork.sent.Single(r => r.method == "SyncWeather");
        Assert.Equal(PhotonTargets.Others, weather.target);
        Assert.Equal(new object[] { LC.weather.yearCounter, LC.weather.monthCounter, LC.weather.dayCounter, LC.weather.hourCounter, LC.weather.minuteCounter }, weather.args.Take(5));
        Assert.Equal(LC.FieldControllers.Select(f => f.is_purchased), (bool[])weather.args[11]);

        ImplementController grapple = LC.Implements[0];
        PhotonView carried = PhotonNetwork.Instantiate("FUSA_Small_Log", Level.home, Quaternion.identity, 0).GetComponent<PhotonView>();
        grapple.attached_PVs.Add(carried);
        grapple.PV.TransferOwnership(bob);
        Play.Frame();
        Assert.Same(bob, carried.owner);
        grapple.attached_PVs.Clear();
        GameObject near = PhotonNetwork.Instantiate("FUSA_Small_Log", grapple.transform.position + new Vector3(1.5f, 0f, 0f), Quaternion.identity, 0);
        GameObject away = PhotonNetwork.Instantiate("FUSA_Small_Log", grapple.transform.position + new Vector3(3f, 0f, 0f), Quaternion.identity, 0);
        LC.SmallLogs.AddRange(new[] { near.transform, away.transform });
        grapple.equipment_type = ImplementController.EquipmentType.log_grapple;
        LC.Vehicles[0].ConnectImplement(grapple, true);
        LC.Vehicles[0].PV.Receive(cy, "SyncMPDriven", true);
        grapple.PV.TransferOwnership(cy);
        Play.Frame();
        Assert.Same(cy, near.GetComponent<PhotonView>().owner);
        Assert.Same(PhotonNetwork.player, away.GetComponent<PhotonView>().owner);
        Play.NoErrors();
    }

    [Fact]
    public void AJoiningPlayerIsSentTheState()
    {
        LevelController LC = Level.Build();
        Level.AddImplement("Wagon", Level.home + new Vector3(2f, 0f, -39.2f), ImplementController.EquipmentType.trailer, ImplementController.HitchType.tongue);
        Host(LC);
        Play.Drive(LC);
        LC.IC.ButtonConnectImplement();
        Level.Run(0.1f);
        LC.IC.ButtonConnectSecondImplement();
        LC.current_vehicle.connected_implement.attached_PVs.Add(PhotonNetwork.Instantiate("FUSA_Square_Bale_Hay", Level.home, Quaternion.identity, 0).GetComponent<PhotonView>());
        PlayerPrefs.SetInt("dlc2", 1);
        PhotonPlayer bob = PhotonNetwork.PlayerJoins("Bob");
        Level.Run(7.2f);
        SentRPC[] to_bob = PhotonNetwork.sent.Where(r => r.target == bob && r.method != "ReceiveFieldData").ToArray();
        Assert.Equal(new[] { "SyncWeather", "ConnectImplementMultiplayer", "SyncVehicleEO", "SyncImplementEO", "SyncImplementEO", "SyncWoods", "MatchDLC", "ConnectSecondImplementMultiplayer", "SyncAttachObjectsTrailer" }, to_bob.Select(r => r.method));
        Assert.Equal(3, ((bool[])to_bob[5].args[0]).Length);
        Assert.Equal(1, to_bob[6].args[1]);
        Play.NoErrors();
    }

    [Fact]
    public void AClientAppliesWhatTheMasterSends()
    {
        LevelController LC = Level.Build();
        ImplementController wagon = Level.AddImplement("Wagon", Level.home + new Vector3(40f, 0f, 0f), ImplementController.EquipmentType.trailer, ImplementController.HitchType.tongue);
        Play.Join(LC);
        PhotonView MC = LC.MC.photonView;
        PhotonPlayer master = PhotonNetwork.masterClient;
        bool[] owned = new bool[16];
        owned[7] = true;
        int[] afternoons = new int[360];
        afternoons[319] = 3;
        MC.Receive(master, "SyncWeather", 3, 11, 20, 14, 30, new int[360], afternoons, 2f, 0.5f, 0.4f, 0.3f, owned);
        Level.Run(0.05f);
        Assert.Equal((11, 20, 14, 30), (LC.weather.monthCounter, LC.weather.dayCounter, LC.weather.hourCounter, LC.weather.minuteCounter));
        Assert.Same(LC.IC.weather_blizzard, LC.IC.header_weather_icon_1.sprite);
        Assert.True(LC.FieldControllers[7].is_purchased && !LC.FieldControllers[1].is_purchased);
        Assert.Equal(LC.water_height_winter, LC.water.position.y);

        MC.Receive(master, "SyncWoods", new[] { false, true, true }, new[] { false });
        Assert.False(LC.WoodsOneLogTreesRoot.GetChild(0).gameObject.activeSelf);
        Assert.True(LC.WoodsTwoLogTreesRoot.GetChild(0).gameObject.activeSelf);
        MC.Receive(master, "SyncWoodsTree", 2, 5);
        MC.Receive(master, "SyncWoodsTree", 2, 1);
        Assert.False(LC.WoodsTwoLogTreesRoot.GetChild(1).gameObject.activeSelf);

        VehicleController tractor = LC.Vehicles[0];
        ImplementController trailer = LC.Implements.First(i => i.name == "Livestock Trailer");
        MC.Receive(master, "ConnectImplementMultiplayer", tractor.PV.viewID, trailer.PV.viewID);
        MC.Receive(master, "ConnectSecondImplementMultiplayer", trailer.PV.viewID, wagon.PV.viewID);
        Assert.Same(trailer, tractor.connected_implement);
        Assert.Same(wagon, trailer.connected_trailer);
        MC.Receive(master, "DisconnectImplementMultiplayer", tractor.PV.viewID);
        Assert.False(trailer.is_connected || tractor.connected_implement != null);

        GameObject bale = PhotonNetwork.Instantiate("FUSA_Square_Bale_Hay", trailer.transform.position + Vector3.up, Quaternion.identity, 0);
        bale.AddComponent<Rigidbody>();
        trailer.PV.Receive(master, "SyncAttachObjectsTrailer", 0);
        Assert.Same(bale.GetComponent<PhotonView>(), Assert.Single(trailer.attached_PVs));
        Assert.True(bale.GetComponent<Rigidbody>().isKinematic);
        Play.NoErrors();
    }

    [Fact]
    public void MatchDLCLocksOutAClientMissingThePacks()
    {
        LevelController LC = Play.Join();
        InterfaceController IC = LC.IC;
        object[] packs = { 0, 1, 0, 0, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 };
        LC.MC.photonView.Receive(PhotonNetwork.masterClient, "MatchDLC", packs);
        Assert.Equal("Pack 2, Pack 5", IC.MultiplayerMatchDLCPanelText.text);
        Assert.True(IC.MultiplayerMatchDLCPanel.activeSelf && IC.loading_image.activeSelf);

        IC.MultiplayerMatchDLCPanel.SetActive(false);
        PlayerPrefs.SetInt("dlc2", 1);
        PlayerPrefs.SetInt("dlc5", 1);
        LC.MC.photonView.Receive(PhotonNetwork.masterClient, "MatchDLC", packs);
        PlayerPrefs.SetInt("dlc2", 0);
        PlayerPrefs.SetInt("dlcall", 1);
        LC.MC.photonView.Receive(PhotonNetwork.masterClient, "MatchDLC", packs);
        Assert.False(IC.MultiplayerMatchDLCPanel.activeSelf);
    }

    [Fact]
    public void AClientsLogAndFuelGoThroughTheMaster()
    {
        LevelController LC = Play.Join();
        VehicleController tractor = Play.Drive(LC);
        Assert.Equal(PhotonTargets.All, PhotonNetwork.sent.Single(r => r.method == "SyncMPDriven" && r.view == tractor.PV).target);
        tractor.transform.position = LC.fuel_point.position;
        tractor.fuel_level = 50f;
        Play.Frame();
        LC.IC.ButtonRefillFuel();
        Assert.Equal(200f, tractor.fuel_level);
        Assert.Equal(100000f, LC.PlayerMoney);
        SentRPC purchase = PhotonNetwork.sent.Single(r => r.method == "ClientPurchaseFuelFertSeed");
        Assert.Equal((PhotonTargets.MasterClient, 150f), ((PhotonTargets)purchase.target, (float)purchase.args[0]));
        LC.IC.ButtonExitVehicle();

        Transform tree = LC.WoodsOneLogTreesRoot.GetChild(1);
        LC.Player.transform.position = tree.position;
        Play.Frame();
        LC.IC.ButtonChainsaw();
        Level.Run(2.5f);
        SentRPC request = PhotonNetwork.sent.Single(r => r.method == "MasterSpawnLog");
        Assert.Equal(PhotonTargets.MasterClient, request.target);
        Assert.Equal(new object[] { 1, 1, 1 }, request.args.Take(3));

        LC = Host();
        PhotonPlayer bob = PhotonNetwork.PlayerJoins("Bob");
        Play.Frame();
        LC.MC.photonView.Receive(bob, "ClientPurchaseFuelFertSeed", purchase.args);
        Assert.Equal(100000f - 150f, LC.PlayerMoney);
        LC.MC.photonView.Receive(bob, "MasterSpawnLog", request.args);
        Assert.Equal(tree.localScale, Assert.Single(LC.MediumLogs).localScale);
        Assert.False(LC.WoodsOneLogTreesRoot.GetChild(1).gameObject.activeSelf);
        Assert.Equal(new object[] { 1, 1 }, PhotonNetwork.sent.Single(r => r.method == "SyncWoodsTree" && (PhotonTargets)r.target == PhotonTargets.Others).args);
    }

    [Fact]
    public void AFailedConnectionFallsBackOffline()
    {
        LevelController LC = Level.Build();
        LC.IC.JoinGameIDInput.text = "ABCD";
        LC.IC.JoinGameNameInput.text = "Bob";
        LC.IC.JoinMPGame();
        Engine.Broadcast("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect);
        Assert.Equal("Failed to Connect: ExceptionOnConnect", LC.IC.SM_Status.text);
        Assert.True(PhotonNetwork.offlineMode && !LC.playing_multiplayer);
    }

    [Fact]
    public void CompressionRoundTripsTheFieldGrid()
    {
        Level.Build();
        byte[] raw = new byte[256 * 256 * sizeof(ushort)];
        for (int i = 0; i < raw.Length; i += 2)
        {
            raw[i] = (byte)(100 * (i % 3));
        }
        byte[] compressed = MultiplayerController.Compress(raw);
        Assert.True(compressed.Length < raw.Length / 10);
        Assert.Equal(raw, MultiplayerController.Decompress(compressed));

        new GameObject("MPTest").AddComponent<MPTest>();
        Play.Frame();
        Assert.Equal("131072", Debug.messages[0]);
        Assert.InRange(int.Parse(Debug.messages[1]), 1, 131071);
        Assert.Equal("131072", Debug.messages[2]);
        Assert.All(Debug.messages.Skip(3), value => Assert.Equal(0, int.Parse(value) % 100));
        Assert.Equal(7, Debug.messages.Count);
    }
}
