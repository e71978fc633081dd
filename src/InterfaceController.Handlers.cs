using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD's objects, its state and the handlers its buttons and the gamepad reach. Each handler
/// checks its own condition, since one press can reach several at once.
/// </summary>
public partial class InterfaceController : MonoBehaviour
{
    public LevelController LC;

    public GameObject StartMenu, loading_image, MenuPanel, DealershipPanel, LivestockLoadPanel, MapEquipmentPanel, MenuMarketPanel, ServicesPanel, DLCPanel, settings_panel;
    public GameObject Header, TouchControls, MobileSteeringControls, MobileWalkingControls, ControllerLabels, choose_tractor_panel, tiltInput, sliderSteering, joystickLoader;
    public GameObject VehicleHeaderPanel, VehicleHeaderPanelTouchMenu, VehicleHeaderPanelTouchActionMenu, PlayerHeaderPanel, PlayerHeaderPanelTouchMenu, PlayerHeaderPanelTouchHome;
    public GameObject HuntingPurchasePanel, StandPanel, PullingSledPanel, MultiplayerMatchDLCPanel, PurchaseFieldBuildingButton, CD_Hired;
    public GameObject cloud_status_label, cloud_restore_button, cloud_backup_button;
    public GameObject buttonEnterVehicle, buttonConnectImplement, buttonDisconnectImplement, buttonConnectSecondHitch, buttonDisconnectSecondHitch;
    public GameObject buttonTowRope, buttonGardenHose, buttonRefillFuel, buttonFillFertilizer, buttonChainsaw, buttonDealershipPanel, buttonEnterStand, buttonHarvestDeer;
    public GameObject buttonFoldUnfold, buttonRaiseLower, buttonActivate, buttonFillPlanter, buttonChangeSeed, buttonAttachTrailer, buttonMarkers, buttonAuger;
    public GameObject buttonLoaderGrapple, buttonHireWorker, buttonFillCorn, buttonFillWheat, buttonFillSoybeans, buttonFillBarley, buttonFillFeed, buttonGPS;
    public GameObject buttonLoadLivestock, buttonAttachDetachObject, buttonAttachDetachObjectRear, buttonBuyHayRound, buttonBuyHaySquare, buttonBuyStrawRound, buttonBuyStrawSquare;
    public GameObject labelEnterVehicle, labelConnectImplement, labelAttachSecondHitch, labelTowRope, labelGardenHose, labelRefillFuel, labelFillFertilizer, labelChainsaw, lebelDealershipPanel;
    public GameObject labelFoldImplement, labelRaiseImplement, labelActivateImplement, labelFillPlanter, labelChangeSeed, labelAttachTrailer, labelMarkers, labelAuger;
    public GameObject labelHireWorker, labelLoaderGrapple, labelLoadLivestock, labelAttachDetachObject, labelAttachDetachObjectRear;
    public GameObject DLCALL_Purchased, DLC1_Purchased, DLC2_Purchased, DLC3_Purchased, DLC4_Purchased, DLC5_Purchased, DLC6_Purchased, DLC7_Purchased, DLC8_Purchased;
    public GameObject DLC9_Purchased, DLC10_Purchased, DLC11_Purchased, DLC12_Purchased, DLC13_Purchased, DLC14_Purchased, DLC15_Purchased;
    public GameObject buttonDLCALL, buttonDLC1, buttonDLC2, buttonDLC3, buttonDLC4, buttonDLC5, buttonDLC6, buttonDLC7, buttonDLC8;
    public GameObject buttonDLC9, buttonDLC10, buttonDLC11, buttonDLC12, buttonDLC13, buttonDLC14, buttonDLC15;

    public Text SM_Status, MultiplayerMatchDLCPanelText, PullingSledDistance, PullingSledWeight, PurchaseFieldBuildingButtonText, IAPMoneyLabel, current_money;
    public Text header_money_text, header_day_text, header_clock_text, header_speed_text, header_fuel_text, header_storage_text, header_moisture_text;
    public Text MarketGrainPlatformStorage, MarketGrainPlatformMoisture, MessagePanelText;
    public InputField HostGameNameInput, JoinGameIDInput, JoinGameNameInput;
    public Image buttonActivateIndicator, buttonAttachedIndicator, header_weather_icon_1, header_weather_icon_2, header_storage_icon, map_quadrant_image;
    public Image[] map_field_tiles = new Image[0];
    public RectTransform TouchActionList, ControlList, HeaderTouchActionList, TouchActionListBG, ThrottleHandle, MessagePanel, MessagePanelTextRect, map_player_marker;
    public Transform HeaderTouchActionArrow, TouchActionListBottom;
    public Slider ThrottleSlider;
    public ThrottleSlider ThrottleSliderScript;
    public Sprite weather_sunny, weather_foggy, weather_raining, weather_snow, weather_storm, weather_blizzard, weather_cloudy;
    public Sprite corn_icon, wheat_icon, soybeans_icon, barley_icon, haysilage_icon, default_storage_icon;

    // 1 tilt steering, 2 the on-screen slider.
    public int steeringMethod = 2;
    public bool using_controller, is_fourthree, ShowHeaderTouchActions, ShowActionListBottom;
    public float throttle_return_timer, map_update_timer, map_size = 512f;
    public float fuel_price = 1f, fertilizer_price = 1f;
    public int loading_menu_animals_area_selection, PurchaseFieldIndex = -1, PurchaseBuildingIndex = -1;
    public Dictionary<string, string> message_array_messages = new Dictionary<string, string>();
    public Dictionary<string, float> message_array_times = new Dictionary<string, float>();

    void Start()
    {
        is_fourthree = Mathf.Abs((float)Screen.width / Screen.height - 4f / 3f) < 0.05f;
    }

    public void ShowMessage(string key, string message)
    {
        message_array_messages[key] = message;
        message_array_times[key] = 3f;
    }

    public void ToggleMenu()
    {
        MenuPanel.SetActive(!MenuPanel.activeSelf);
    }

    public void ButtonEnterVehicle()
    {
        if (!LC.is_driving && LC.nearby_vehicle != null)
        {
            EnterVehicle(LC.nearby_vehicle);
        }
    }

    void EnterVehicle(VehicleController vehicle)
    {
        LC.current_vehicle = vehicle;
        LC.is_driving = true;
        vehicle.is_driving = true;
        // The others, the master among them, see who drives; the driver works the loader too.
        if (LC.playing_multiplayer)
        {
            vehicle.PV.RPC("SyncMPDriven", PhotonTargets.All, true);
            vehicle.PV.TransferOwnership(PhotonNetwork.player);
            if (vehicle.LoaderControls != null)
            {
                vehicle.LoaderControls.GetComponent<PhotonView>().TransferOwnership(PhotonNetwork.player);
            }
        }
        LC.Player.SetActive(false);
        LC.ExternalCamera.target = vehicle.transform;
    }

    // The player steps out on the vehicle's left.
    public void ButtonExitVehicle()
    {
        if (!LC.is_driving)
        {
            return;
        }
        VehicleController vehicle = LC.current_vehicle;
        vehicle.is_driving = false;
        if (LC.playing_multiplayer)
        {
            vehicle.PV.RPC("SyncMPDriven", PhotonTargets.All, false);
        }
        LC.is_driving = false;
        LC.current_vehicle = null;
        LC.Player.transform.position = vehicle.transform.TransformPoint(new Vector3(-2f, 0f, 0f));
        LC.Player.SetActive(true);
        LC.ExternalCamera.target = LC.Player.transform;
    }

    public void ButtonChangeVehicle()
    {
        if (LC.Vehicles.Count == 0)
        {
            return;
        }
        VehicleController next = LC.Vehicles[(LC.Vehicles.IndexOf(LC.current_vehicle) + 1) % LC.Vehicles.Count];
        ButtonExitVehicle();
        EnterVehicle(next);
    }

    public void ButtonChangeCamera()
    {
        // With nothing hitched the camera goes back to the vehicle.
        if (LC.is_driving)
        {
            Transform implement = LC.current_vehicle.connected_implement != null ? LC.current_vehicle.connected_implement.transform : LC.current_vehicle.transform;
            LC.ExternalCamera.target = LC.ExternalCamera.target == implement ? LC.current_vehicle.transform : implement;
        }
    }

    public void ToggleRange()
    {
        if (LC.is_driving)
        {
            LC.current_vehicle.high_range = !LC.current_vehicle.high_range;
        }
    }

    // The rear and front hitched implements of the driven vehicle.
    List<ImplementController> DrivenImplements()
    {
        List<ImplementController> implements = new List<ImplementController>();
        if (LC.is_driving && LC.current_vehicle.connected_implement != null)
        {
            implements.Add(LC.current_vehicle.connected_implement);
        }
        if (LC.is_driving && LC.current_vehicle.fh_connected_implement != null)
        {
            implements.Add(LC.current_vehicle.fh_connected_implement);
        }
        return implements;
    }

    public void ButtonAction1()
    {
        DrivenImplements().ForEach(implement => implement.Action1());
    }

    public void ButtonAction2()
    {
        DrivenImplements().ForEach(implement => implement.Action2());
    }

    public void ButtonAction3()
    {
        DrivenImplements().ForEach(implement => implement.Action3());
    }

    public void ButtonAction4()
    {
        DrivenImplements().ForEach(implement => implement.Action4());
    }

    public void ButtonConnectImplement()
    {
        if (LC.is_driving && LC.current_vehicle.nearby_implement != null)
        {
            LC.current_vehicle.ConnectImplement(LC.current_vehicle.nearby_implement, false);
        }
    }

    public void ButtonDisconnectImplement()
    {
        if (LC.is_driving)
        {
            LC.current_vehicle.DisconnectImplement(false);
        }
    }

    public void ButtonConnectSecondImplement()
    {
        if (LC.is_driving && LC.current_vehicle.connected_implement != null && LC.current_vehicle.connected_implement.nearby_trailer != null)
        {
            LC.current_vehicle.connected_implement.ConnectTrailer(false);
        }
    }

    public void ButtonDisconnectSecondImplement()
    {
        if (LC.is_driving && LC.current_vehicle.connected_implement != null)
        {
            LC.current_vehicle.connected_implement.DisconnectTrailer(false);
        }
    }

    public void ButtonRefillFuel()
    {
        if (LC.is_driving && LC.show_fuel)
        {
            VehicleController vehicle = LC.current_vehicle;
            if (PayFuelFert((vehicle.max_fuel_level - vehicle.fuel_level) * fuel_price))
            {
                vehicle.fuel_level = vehicle.max_fuel_level;
            }
        }
    }

    public void ButtonRefillFert()
    {
        ImplementController implement = LC.is_driving ? LC.current_vehicle.connected_implement : null;
        if (LC.show_fill_fertilizer && implement != null && (implement.equipment_type == ImplementController.EquipmentType.fert_spreader || implement.equipment_type == ImplementController.EquipmentType.anhydrous_trailer))
        {
            if (PayFuelFert((implement.max_storage - implement.storage) * fertilizer_price))
            {
                implement.storage = implement.max_storage;
            }
        }
    }

    // In a multiplayer game the money is the master's: a client's purchase is taken from it there.
    bool PayFuelFert(float cost)
    {
        if (LC.playing_multiplayer && !PhotonNetwork.isMasterClient)
        {
            LC.MC.photonView.RPC("ClientPurchaseFuelFertSeed", PhotonTargets.MasterClient, cost);
            return true;
        }
        return LC.SubtractMoney(cost);
    }

    public void ButtonGardenHose()
    {
        if (LC.show_hydrants && LC.nearby_vehicle != null)
        {
            LC.nearby_vehicle.dirt_level = 0f;
            if (LC.nearby_vehicle.connected_implement != null)
            {
                LC.nearby_vehicle.connected_implement.dirt_level = 0f;
            }
        }
    }

    /// <summary>
    /// The tree in reach becomes a log, small, medium or large by the tree's height scale; the
    /// master spawns it for everyone and takes the tree down.
    /// </summary>
    public void ButtonChainsaw()
    {
        Transform tree = LC.near_tree ? LC.NearestTree(LC.Player.transform.position) : null;
        if (tree == null)
        {
            return;
        }
        GameObject log = new GameObject("Log");
        log.transform.position = tree.position;
        log.transform.rotation = tree.rotation;
        log.transform.localScale = tree.localScale;
        int log_type = tree.localScale.y < 1f ? 0 : tree.localScale.y < 1.5f ? 1 : 2;
        int woods_num = tree.parent == LC.WoodsOneLogTreesRoot ? 1 : 2;
        LC.MC.StartCoroutine(LC.MC.MPSpawnLog(log, log_type, woods_num, tree.GetSiblingIndex()));
        // The log stands in the tree's place until the master takes the tree down everywhere.
        tree.gameObject.SetActive(false);
    }

    // Ties the vehicle in reach to the one beside it with a rope, or unties it.
    public void ButtonTowRope()
    {
        VehicleController towed = LC.is_driving ? null : LC.nearby_vehicle;
        if (towed == null)
        {
            return;
        }
        if (towed.is_towed)
        {
            Destroy(towed.GetComponent<SpringJoint>());
            towed.is_towed = false;
        }
        else if (LC.show_connect_rope)
        {
            towed.gameObject.AddComponent<SpringJoint>().connectedBody = LC.VehicleBeside(towed).GetComponent<Rigidbody>();
            towed.is_towed = true;
        }
    }

    // The driven vehicle hangs on the vehicle beside it as a trailer, or comes off it.
    public void ButtonAttachTrailer()
    {
        VehicleController vehicle = LC.is_driving ? LC.current_vehicle : null;
        if (vehicle == null)
        {
            return;
        }
        if (vehicle.is_attached_trailer)
        {
            Destroy(vehicle.GetComponent<HingeJoint>());
            vehicle.is_attached_trailer = false;
        }
        else if (vehicle.show_trailer_attach && LC.VehicleBeside(vehicle) != null)
        {
            vehicle.gameObject.AddComponent<HingeJoint>().connectedBody = LC.VehicleBeside(vehicle).GetComponent<Rigidbody>();
            vehicle.is_attached_trailer = true;
        }
    }

    public void DealershipOpenClosePanel(bool open)
    {
        DealershipPanel.SetActive(open && LC.DLC.showDealershipButton);
    }

    // The panel lists the animals of the area in loading_menu_animals_area_selection.
    public void ButtonLoadLivestock()
    {
        LivestockLoadPanel.SetActive(true);
    }

    public void ButtonDpadDown()
    {
        ControlList.gameObject.SetActive(!ControlList.gameObject.activeSelf);
    }

    // Buys the building, else the field, that the HUD's purchase prompt offers.
    public void ButtonPurchaseFieldBuilding()
    {
        if (PurchaseBuildingIndex == 0)
        {
            LC.DFC.is_purchased = LC.DFC.is_purchased || LC.SubtractMoney(LC.DFC.purchase_price);
        }
        else if (PurchaseBuildingIndex == 1)
        {
            LC.HBC.is_purchased = LC.HBC.is_purchased || LC.SubtractMoney(LC.HBC.purchase_price);
        }
        else if (PurchaseBuildingIndex == 2)
        {
            LC.FLC.is_purchased = LC.FLC.is_purchased || LC.SubtractMoney(LC.FLC.purchase_price);
        }
        else if (PurchaseFieldIndex >= 0)
        {
            FieldController field = LC.FieldControllers[PurchaseFieldIndex];
            field.is_purchased = field.is_purchased || LC.SubtractMoney(field.purchase_price);
        }
    }

    /// <summary>
    /// full tints each field's tile by whether it is owned; markers puts the player's marker at
    /// its place on the 1024 by 1024 map.
    /// </summary>
    public void UpdateMap(bool full, bool markers)
    {
        if (full)
        {
            map_update_timer = 0f;
            for (int i = 0; i < map_field_tiles.Length; i++)
            {
                map_field_tiles[i].color = LC.FieldControllers[i].is_purchased ? Color.green : Color.white;
            }
        }
        if (markers)
        {
            Vector3 position = LC.is_driving ? LC.current_vehicle.transform.position : LC.Player.transform.position;
            map_player_marker.anchoredPosition = new Vector2(position.x / 1024f * map_size, position.z / 1024f * map_size);
        }
    }

    // One line a vehicle or implement, rebuilt when the level's equipment changes.
    public void GenerateMapEquipmentSelection()
    {
        List<MonoBehaviour> equipment = new List<MonoBehaviour>(LC.Vehicles);
        equipment.AddRange(LC.Implements);
        if (MapEquipmentPanel.transform.childCount == equipment.Count)
        {
            return;
        }
        foreach (Transform line in MapEquipmentPanel.transform)
        {
            Destroy(line.gameObject);
        }
        foreach (MonoBehaviour item in equipment)
        {
            GameObject line = new GameObject(item.name);
            line.AddComponent<Text>().text = item.name;
            line.transform.parent = MapEquipmentPanel.transform;
        }
    }

    public string FormatNumber(float value)
    {
        // The unit is chosen by the value as it is shown, so 999,975 is "1.0M".
        if (System.Math.Round(value / 1000f, 1, System.MidpointRounding.AwayFromZero) >= 1000)
        {
            return (value / 1000000f).ToString("0.0") + "M";
        }
        if (System.Math.Round(value, System.MidpointRounding.AwayFromZero) >= 1000)
        {
            return (value / 1000f).ToString("0.0") + "K";
        }
        return value.ToString("0");
    }

    // Home is the farm, where MultiplayerController places a new player.
    public void ResetEquipmentHome(VehicleController vehicle, ImplementController implement)
    {
        Transform equipment = vehicle != null ? vehicle.transform : implement.transform;
        equipment.position = new Vector3(296.761f, 26f, 331.376f);
        Rigidbody rb = equipment.GetComponent<Rigidbody>();
        if (rb != null)
        {
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
        }
        ShowMessage("home" + equipment.name, equipment.name + " was sent home");
    }
}
