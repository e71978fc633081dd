using UnityEngine;
using Xunit;

public class HandlerTests
{
    [Fact]
    public void EntersLeavesAndChangesVehicleCameraAndRange()
    {
        LevelController LC = Level.Build();
        VehicleController truck = Level.AddVehicle("Truck", Level.home + new Vector3(20f, 0f, 0f));
        Play.Start(LC);
        InterfaceController IC = LC.IC;
        Vector3 beside_tractor = LC.Player.transform.position;
        LC.Player.transform.position = Level.home;
        Play.Frame();
        IC.ButtonEnterVehicle();
        Assert.False(LC.is_driving);

        LC.Player.transform.position = beside_tractor;
        Play.Frame();
        VehicleController tractor = Play.Drive(LC);
        Assert.True(tractor.is_driving && !LC.Player.activeSelf);
        Assert.Same(tractor.transform, LC.ExternalCamera.target);
        IC.ToggleRange();
        Assert.True(tractor.high_range);
        IC.ButtonChangeCamera();
        Assert.Same(tractor.transform, LC.ExternalCamera.target);
        IC.ButtonConnectImplement();
        IC.ButtonChangeCamera();
        Assert.Same(tractor.connected_implement.transform, LC.ExternalCamera.target);
        IC.ButtonDisconnectImplement();
        IC.ButtonChangeCamera();
        Assert.Same(tractor.transform, LC.ExternalCamera.target);

        IC.ButtonChangeVehicle();
        Assert.Same(truck, LC.current_vehicle);
        Assert.True(truck.is_driving && !tractor.is_driving);
        IC.ButtonExitVehicle();
        Assert.False(LC.is_driving || truck.is_driving);
        Assert.True(LC.Player.activeSelf);
        Assert.Equal(2f, Vector3.Distance(LC.Player.transform.position, truck.transform.position), 3);
        Assert.Same(LC.Player.transform, LC.ExternalCamera.target);
    }

    [Fact]
    public void HitchesAnImplementASecondImplementAndALowboy()
    {
        LevelController LC = Level.Build();
        // Turned 45 degrees, the lowboy's hitch is in reach only until its yaw is matched.
        ImplementController lowboy = Level.AddImplement("Lowboy", Level.home + new Vector3(0.886f, 0f, -38.514f), ImplementController.EquipmentType.trailer, ImplementController.HitchType.trailer_RGN);
        lowboy.transform.rotation = Quaternion.Euler(0f, 45f, 0f);
        ImplementController wagon = Level.AddImplement("Wagon", Level.home + new Vector3(2f, 0f, -39.2f), ImplementController.EquipmentType.trailer, ImplementController.HitchType.tongue);
        Play.Start(LC);
        InterfaceController IC = LC.IC;
        VehicleController tractor = Play.Drive(LC);
        ImplementController trailer = tractor.nearby_implement;
        IC.ButtonConnectImplement();
        Assert.Same(trailer, tractor.connected_implement);
        Assert.True(trailer.is_connected && trailer.connected_vehicle == tractor);
        Assert.Same(trailer.rb, tractor.GetComponent<ConfigurableJoint>().connectedBody);

        // The rear hitch is taken: a blade beside it is not offered and does not replace the trailer.
        ImplementController blade = Level.AddImplement("Box Blade", Level.home + new Vector3(2f, 0f, -34.9f), ImplementController.EquipmentType.cultivator, ImplementController.HitchType.threept_3);
        LC.Implements.Add(blade);
        Play.Frame();
        Assert.Null(tractor.nearby_implement);
        IC.ButtonConnectImplement();
        Assert.Same(trailer, tractor.connected_implement);
        Assert.Null(blade.connected_vehicle);
        blade.transform.position = Level.home;

        Play.Frame();
        Assert.Same(wagon, trailer.nearby_trailer);
        IC.ButtonConnectSecondImplement();
        Assert.Same(wagon, trailer.connected_trailer);
        Assert.True(wagon.is_second_implement && wagon.connected_vehicle == tractor);
        IC.ButtonDisconnectSecondImplement();
        Assert.Null(trailer.connected_trailer);
        Assert.False(wagon.is_connected || wagon.is_second_implement);

        wagon.gameObject.SetActive(false);
        trailer.hitch_type = ImplementController.HitchType.semi;
        Play.Frame();
        IC.ButtonConnectSecondImplement();
        Assert.True(lowboy.attachment_rb.isKinematic);
        Level.Run(0.2f);
        Assert.Same(lowboy, trailer.connected_trailer);
        Assert.Equal(trailer.transform.eulerAngles.y, lowboy.transform.eulerAngles.y, 3);
        Assert.Equal(trailer.wagon_hitch.position.x, lowboy.hitch.position.x, 3);
        Assert.Equal(trailer.wagon_hitch.position.z, lowboy.hitch.position.z, 3);
        Assert.False(lowboy.attachment_rb.isKinematic);
        Assert.Equal(ConfigurableJointMotion.Locked, trailer.GetComponent<ConfigurableJoint>().angularYMotion);

        IC.ButtonDisconnectImplement();
        Play.Frame();
        Assert.Null(trailer.connected_vehicle);
        Assert.Null(tractor.GetComponent<ConfigurableJoint>());

        // The semi with its lowboy goes to another truck, which tows both.
        VehicleController truck = Level.AddVehicle("Truck", Level.home + new Vector3(2.3f, 0f, -30f));
        LC.Vehicles.Add(truck);
        IC.ButtonChangeVehicle();
        Play.Frame();
        IC.ButtonConnectImplement();
        Assert.Same(trailer, truck.connected_implement);
        Assert.Same(truck, lowboy.connected_vehicle);
        Play.NoErrors();
    }

    [Fact]
    public void RefuelAndFertilizerArePaidAtTheirPoints()
    {
        LevelController LC = Play.Start();
        InterfaceController IC = LC.IC;
        VehicleController tractor = Play.Drive(LC);
        IC.ButtonConnectImplement();
        tractor.fuel_level = 50f;
        IC.ButtonRefillFuel();
        Assert.Equal(50f, tractor.fuel_level);

        tractor.transform.position = LC.fuel_point.position;
        Play.Frame();
        LC.PlayerMoney = 100f;
        IC.ButtonRefillFuel();
        Assert.Equal(50f, tractor.fuel_level);
        Assert.Equal(100f, LC.PlayerMoney);
        Assert.Equal("Not enough money!", IC.message_array_messages["money"]);
        LC.PlayerMoney = 1000f;
        IC.ButtonRefillFuel();
        Assert.Equal(200f, tractor.fuel_level);
        Assert.Equal(850f, LC.PlayerMoney);

        ImplementController implement = tractor.connected_implement;
        implement.equipment_type = ImplementController.EquipmentType.fert_spreader;
        IC.ButtonRefillFert();
        Assert.Equal(0, implement.storage);
        tractor.transform.position = LC.fertilizer_point.position;
        Play.Frame();
        implement.storage = 600;
        IC.ButtonRefillFert();
        Assert.Equal(1000, implement.storage);
        Assert.Equal(450f, LC.PlayerMoney);

        // Only what carries fertilizer is filled; on foot neither pump nor tank is offered.
        implement.equipment_type = ImplementController.EquipmentType.trailer;
        implement.storage = 600;
        IC.ButtonRefillFert();
        Assert.Equal(600, implement.storage);
        IC.ButtonExitVehicle();
        Play.Frame();
        Assert.False(LC.show_fill_fertilizer);
        LC.Player.transform.position = LC.fuel_point.position;
        Play.Frame();
        Assert.False(LC.show_fuel);
    }

    [Fact]
    public void HoseChainsawAndTowRopeWorkOnlyInReach()
    {
        LevelController LC = Level.Build();
        VehicleController truck = Level.AddVehicle("Truck", Level.home + new Vector3(4.5f, 0f, -30f));
        Play.Start(LC);
        InterfaceController IC = LC.IC;
        VehicleController tractor = LC.Vehicles[0];
        IC.ButtonTowRope();
        Assert.True(tractor.is_towed);
        Assert.Same(truck.GetComponent<Rigidbody>(), tractor.GetComponent<SpringJoint>().connectedBody);
        Play.Frame();
        Assert.True(LC.show_disconnect_rope);
        IC.ButtonTowRope();
        Play.Frame();
        Assert.False(tractor.is_towed);
        Assert.Null(tractor.GetComponent<SpringJoint>());

        tractor.dirt_level = 1f;
        IC.ButtonGardenHose();
        Assert.Equal(1f, tractor.dirt_level);
        LC.hydrant_point.position = tractor.transform.position;
        Play.Drive(LC);
        Assert.False(LC.show_hydrants);
        IC.ButtonExitVehicle();
        Play.Frame();
        IC.ButtonGardenHose();
        Assert.Equal(0f, tractor.dirt_level);

        IC.ButtonChainsaw();
        Level.Run(2.5f);
        Assert.Empty(LC.SmallLogs);
        Transform tree = LC.WoodsOneLogTreesRoot.GetChild(2);
        LC.Player.transform.position = tree.position + new Vector3(1f, 0f, 0f);
        Play.Frame();
        IC.ButtonChainsaw();
        Assert.False(tree.gameObject.activeSelf);
        Level.Run(0.5f);
        IC.ButtonChainsaw();
        Level.Run(2.5f);
        Assert.Equal(tree.localScale, Assert.Single(LC.LargeLogs).localScale);
        Play.NoErrors();
    }

    [Fact]
    public void AttachTrailerDealershipPurchasesAndPanels()
    {
        LevelController LC = Level.Build();
        VehicleController truck = Level.AddVehicle("Truck", Level.home + new Vector3(2f, 0f, -20f));
        InterfaceController IC = Play.Start(LC).IC;
        VehicleController tractor = Play.Drive(LC);
        Play.Press(Play.pad.Action2);
        Assert.False(tractor.show_trailer_attach || tractor.is_attached_trailer);
        truck.transform.position = Level.home + new Vector3(2f, 0f, -27.5f);
        Level.Run(0.1f);
        Assert.True(IC.labelAttachTrailer.activeSelf);
        Play.Press(Play.pad.Action2);
        Assert.True(tractor.is_attached_trailer);
        Assert.Same(truck.GetComponent<Rigidbody>(), tractor.GetComponent<HingeJoint>().connectedBody);
        IC.ButtonAttachTrailer();
        Assert.False(tractor.is_attached_trailer);
        IC.ButtonExitVehicle();

        IC.DealershipOpenClosePanel(true);
        Assert.False(IC.DealershipPanel.activeSelf);
        LC.Player.transform.position = LC.DLC.transform.position;
        Play.Frame();
        IC.DealershipOpenClosePanel(true);
        Assert.True(IC.DealershipPanel.activeSelf);
        IC.DealershipOpenClosePanel(false);
        Assert.False(IC.DealershipPanel.activeSelf);

        LC.Player.transform.position = LC.FieldControllers[5].purchase_transform.position;
        LC.PlayerMoney = 10000f;
        Play.Frame();
        IC.ButtonPurchaseFieldBuilding();
        Assert.False(LC.FieldControllers[5].is_purchased);
        LC.PlayerMoney = 80000f;
        IC.ButtonPurchaseFieldBuilding();
        Assert.True(LC.FieldControllers[5].is_purchased);
        LC.Player.transform.position = LC.HBC.purchase_transform.position;
        Play.Frame();
        IC.ButtonPurchaseFieldBuilding();
        Assert.True(LC.HBC.is_purchased && !LC.DFC.is_purchased);
        Assert.Equal(10000f, LC.PlayerMoney);

        IC.ButtonLoadLivestock();
        Assert.True(IC.LivestockLoadPanel.activeSelf);
        IC.ButtonDpadDown();
        Assert.False(IC.ControlList.gameObject.activeSelf);
        IC.ButtonDpadDown();
        Assert.True(IC.ControlList.gameObject.activeSelf);
        Play.NoErrors();
    }
}
