using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class HudTests
{
    [Fact]
    public void ModesFollowTheInputAndWhetherThePlayerDrives()
    {
        LevelController LC = Play.Start();
        InterfaceController IC = LC.IC;
        Assert.True(IC.MobileWalkingControls.activeSelf && IC.PlayerHeaderPanel.activeSelf && !IC.VehicleHeaderPanel.activeSelf);
        Assert.True(IC.sliderSteering.activeSelf && !IC.tiltInput.activeSelf);

        Play.Press(Play.pad.DPadRight);
        Assert.True(IC.using_controller && IC.ControllerLabels.activeSelf);
        Assert.False(IC.TouchControls.activeSelf || IC.MobileWalkingControls.activeSelf || IC.PlayerHeaderPanelTouchMenu.activeSelf);
        Input.mouse_button_down = true;
        Play.Frame();
        Input.mouse_button_down = false;
        Play.Frame();
        Assert.True(!IC.using_controller && IC.TouchControls.activeSelf && !IC.ControllerLabels.activeSelf);

        Play.Drive(LC);
        Assert.True(IC.MobileSteeringControls.activeSelf && IC.VehicleHeaderPanel.activeSelf);
        Assert.False(IC.MobileWalkingControls.activeSelf || IC.PlayerHeaderPanel.activeSelf);
        IC.ToggleMenu();
        Play.Frame();
        Assert.False(IC.Header.activeSelf || IC.TouchControls.activeSelf);
        IC.ToggleMenu();
        Play.Frame();
        Assert.True(IC.Header.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void ActionButtonsFollowTheEquipment()
    {
        LevelController LC = Level.Build();
        ImplementController wagon = Level.AddImplement("Wagon", Level.home + new Vector3(2f, 0f, -39.2f), ImplementController.EquipmentType.trailer, ImplementController.HitchType.tongue);
        Play.Start(LC);
        InterfaceController IC = LC.IC;
        VehicleController tractor = Play.Drive(LC);
        Assert.True(IC.buttonConnectImplement.activeSelf && !IC.buttonDisconnectImplement.activeSelf);
        IC.ButtonConnectImplement();
        Level.Run(0.1f);
        Assert.True(IC.buttonDisconnectImplement.activeSelf && !IC.buttonConnectImplement.activeSelf);
        Assert.True(IC.buttonConnectSecondHitch.activeSelf && IC.labelAttachSecondHitch.activeSelf);

        ImplementController trailer = tractor.connected_implement;
        trailer.transform.position = LC.HBC.transform.position + new Vector3(5f, 0f, 10f);
        Play.Frame();
        Assert.True(IC.buttonLoadLivestock.activeSelf);
        Assert.Equal(1, IC.loading_menu_animals_area_selection);
        trailer.transform.position = LC.LYC.transform.position + new Vector3(5f, 0f, 0f);
        Play.Frame();
        Assert.Equal(99, IC.loading_menu_animals_area_selection);
        trailer.transform.position = Level.home;
        Play.Frame();
        Assert.False(IC.buttonLoadLivestock.activeSelf);

        trailer.equipment_type = ImplementController.EquipmentType.pulling_sled;
        trailer.sled_pull_distance = 10f;
        Play.Frame();
        Assert.True(IC.PullingSledPanel.activeSelf);
        Assert.Equal("Feet Pulled\n32", IC.PullingSledDistance.text);
        Play.NoErrors();
    }

    [Fact]
    public void HeaderReadsMoneyDateClockWeatherSpeedFuelAndStorage()
    {
        LevelController LC = Play.Start();
        InterfaceController IC = LC.IC;
        LC.PlayerMoney = 1234f;
        LC.weather.monthCounter = 10;
        LC.weather.dayCounter = 5;
        LC.weather.hourCounter = 13;
        LC.weather.minuteCounter = 5;
        // Oct 5 and 6 in the afternoon: rain (as snow), then cloud; Mar 5 in the morning: rain.
        LC.weather.UWF.YearWeatherAfternoon[274] = 2;
        LC.weather.UWF.YearWeatherAfternoon[275] = 4;
        LC.weather.UWF.YearWeather[64] = 2;
        VehicleController tractor = Play.Drive(LC);
        Play.Frame();
        Assert.Equal("$1,234", IC.header_money_text.text);
        Assert.Equal("Oct 5", IC.header_day_text.text);
        Assert.Equal("1:05", IC.header_clock_text.text);
        Assert.Same(IC.weather_snow, IC.header_weather_icon_1.sprite);
        Assert.Same(IC.weather_cloudy, IC.header_weather_icon_2.sprite);
        LC.weather.hourCounter = 0;
        LC.weather.minuteCounter = 0;
        LC.weather.monthCounter = 3;
        tractor.VP.rb.velocity = new Vector3(10f, 0f, 0f);
        tractor.fuel_level = 50f;
        tractor.max_storage = 100;
        tractor.storage = 40;
        tractor.crop_type = FieldController.CropType.wheat;
        Level.Run(0.05f);
        Assert.Equal("12:00", IC.header_clock_text.text);
        Assert.Same(IC.weather_raining, IC.header_weather_icon_1.sprite);
        Assert.Equal("22", IC.header_speed_text.text);
        Assert.Equal("25%", IC.header_fuel_text.text);
        Assert.Equal("40%", IC.header_storage_text.text);
        Assert.Same(IC.wheat_icon, IC.header_storage_icon.sprite);

        IC.ButtonConnectImplement();
        tractor.max_storage = 0;
        tractor.connected_implement.storage = 250;
        tractor.connected_implement.crop_type = FieldController.CropType.corn;
        Play.Frame();
        Assert.Equal("25%", IC.header_storage_text.text);
        Assert.Same(IC.corn_icon, IC.header_storage_icon.sprite);
        tractor.connected_implement.max_storage = 0;
        tractor.connected_implement.TC.animals.AddRange(new[] { new Animal(), new Animal(), new Animal() });
        Play.Frame();
        Assert.Equal("30%", IC.header_storage_text.text);
        Play.NoErrors();
    }

    [Fact]
    public void MoneyIsHiddenFromAClient()
    {
        LevelController LC = Play.Start();
        PhotonNetwork.HostElsewhere("ROOM", "Host");
        PhotonNetwork.offlineMode = false;
        PhotonNetwork.JoinRoom("ROOM");
        LC.playing_multiplayer = true;
        Play.Frame();
        Assert.Equal("----", LC.IC.header_money_text.text);
        Assert.Equal("----", LC.IC.current_money.text);
    }

    [Fact]
    public void MessagesPromptsAddOnsAndMap()
    {
        LevelController LC = Play.Start();
        InterfaceController IC = LC.IC;
        IC.ShowMessage("test", "Hello");
        Play.Frame();
        Assert.True(IC.MessagePanel.gameObject.activeSelf);
        Assert.Equal("-Hello\n", IC.MessagePanelText.text);
        Level.Run(3.1f);
        Assert.False(IC.MessagePanel.gameObject.activeSelf);

        LC.Player.transform.position = LC.FieldControllers[5].purchase_transform.position;
        Play.Frame();
        Assert.True(IC.PurchaseFieldBuildingButton.activeSelf);
        Assert.Equal("Purchase Field\n$20,000", IC.PurchaseFieldBuildingButtonText.text);
        Assert.Equal(5, IC.PurchaseFieldIndex);
        LC.Player.transform.position = LC.FieldControllers[1].purchase_transform.position;
        Play.Frame();
        Assert.Equal(-1, IC.PurchaseFieldIndex);

        IC.MenuPanel.SetActive(true);
        IC.DLCPanel.SetActive(true);
        PlayerPrefs.SetInt("dlc3", 1);
        Play.Frame();
        Assert.True(IC.DLC3_Purchased.activeSelf && !IC.buttonDLC3.activeSelf);
        Assert.True(!IC.DLC4_Purchased.activeSelf && IC.buttonDLC4.activeSelf);
        PlayerPrefs.SetInt("dlcall", 1);
        Play.Frame();
        Assert.True(IC.DLC4_Purchased.activeSelf && IC.DLC15_Purchased.activeSelf && !IC.buttonDLCALL.activeSelf);

        IC.MenuMarketPanel.SetActive(true);
        IC.ServicesPanel.SetActive(true);
        LC.grain_platform.storage_corn = 600000f;
        LC.grain_platform.storage_barley = 399990000f;
        LC.CropDusterPlane.gameObject.SetActive(true);
        Play.Frame();
        Assert.Equal("1.5K\n0\n0\n1.0M", IC.MarketGrainPlatformStorage.text);
        Assert.True(IC.CD_Hired.activeSelf);

        Level.Run(2.2f);
        Assert.True(IC.map_update_timer < 2f);
        Assert.Equal(Color.green, IC.map_field_tiles[1].color);
        Assert.Equal(Color.white, IC.map_field_tiles[0].color);
        Play.NoErrors();
    }

    [Fact]
    public void GamepadReachesTheAxesAndTheHandlers()
    {
        LevelController LC = Play.Start();
        InterfaceController IC = LC.IC;
        Play.Press(Play.pad.DPadRight);
        Play.pad.LeftStick.X = 0.5f;
        Play.pad.RightStick.Y = -0.4f;
        Play.pad.RightTrigger.Set(0.7f);
        Play.Frame();
        Assert.Equal(0.5f, CrossPlatformInputManager.GetAxis("Walk_X"));
        Assert.Equal(0.5f, CrossPlatformInputManager.GetAxis("Steering"));
        Assert.Equal(0.7f, CrossPlatformInputManager.GetAxis("Throttle"));
        Assert.Equal(-0.4f, CrossPlatformInputManager.GetAxis("Look_Y"));
        Play.pad.RightBumper.Set(1f);
        Play.Frame();
        Assert.Equal(-0.4f, CrossPlatformInputManager.GetAxis("PinchValue"));
        Assert.Equal(0f, CrossPlatformInputManager.GetAxis("Look_Y"));
        Play.pad.RightBumper.Set(0f);
        Play.Frame();
        Assert.Equal(0f, CrossPlatformInputManager.GetAxis("PinchValue"));

        Play.Press(Play.pad.Action4);
        Assert.True(LC.is_driving);
        GameObject weight = new GameObject("Front Weight");
        weight.SetActive(false);
        LC.current_vehicle.fh_connected_implement = weight.AddComponent<CountingImplement>();
        CountingImplement front = (CountingImplement)LC.current_vehicle.fh_connected_implement;
        Play.Press(Play.pad.Action1);
        Play.pad.LeftBumper.Set(1f);
        Play.Press(Play.pad.Action1);
        Play.pad.LeftBumper.Set(0f);
        Assert.Equal(1, front.presses);
        Play.Press(Play.pad.Action4);
        Assert.False(LC.is_driving);
        Play.Press(Play.pad.Menu);
        Assert.True(IC.MenuPanel.activeSelf);
        Play.Press(Play.pad.Menu);
        Assert.False(IC.MenuPanel.activeSelf);
    }

    class CountingImplement : ImplementController
    {
        public int presses;
        public override void Action1() { presses++; }
    }
}
