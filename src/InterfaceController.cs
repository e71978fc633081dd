using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DigitalRuby.SimpleLUT;
using DigitalRuby.UberstormLightningBolt;
using System;
using UnityStandardAssets.CrossPlatformInput;
using InControl;

public partial class InterfaceController : MonoBehaviour
{
    /// <summary>
    /// Runs once per frame and rebuilds the overlay state from scratch each time. Most widgets are
    /// first forced off and then re-enabled by their conditions, so whatever was shown last frame
    /// never lingers. Order matters: the action labels are reset further down, after the controller
    /// block has already read labelAttachTrailer and labelLoadLivestock, so those checks see the
    /// previous frame's visibility.
    /// </summary>
    void Update()
    {
        // steeringMethod 1 shows tilt input and 2 shows the on-screen slider. Any other value
        // leaves both objects and the action list position as they were.
        if (steeringMethod == 1)
        {
            tiltInput.SetActive(true);
            sliderSteering.SetActive(false);
            TouchActionList.anchoredPosition = new Vector2(-36f, TouchActionList.anchoredPosition.y);
        }
        else if (steeringMethod == 2)
        {
            tiltInput.SetActive(false);
            sliderSteering.SetActive(true);

            // With slider steering on a non-4:3 screen, the touch action list moves to x = -400,
            // presumably to keep it clear of the slider. On 4:3 it stays at -36, the same as tilt
            // mode.
            if(!is_fourthree)
            {
                TouchActionList.anchoredPosition = new Vector2(-400f, TouchActionList.anchoredPosition.y);
            }
            else
            {
                TouchActionList.anchoredPosition = new Vector2(-36f, TouchActionList.anchoredPosition.y);
            }
        }

        // Any gamepad button switches the overlay to controller mode and hides every touch panel
        // in one go. The guard on using_controller means this runs only on the first press, not
        // every frame a button is down.
        if (!using_controller && InputManager.ActiveDevice.AnyButton.WasPressed)
        {
            using_controller = true;
            TouchControls.SetActive(false);
            MobileSteeringControls.SetActive(false);
            MobileWalkingControls.SetActive(false);
            ControllerLabels.SetActive(true);
            VehicleHeaderPanelTouchMenu.SetActive(false);
            VehicleHeaderPanelTouchActionMenu.SetActive(false);
            PlayerHeaderPanelTouchMenu.SetActive(false);
            PlayerHeaderPanelTouchHome.SetActive(false);
        }

        // A touch or a left mouse click switches back to touch mode. If a gamepad button and a
        // touch land in the same frame, this check runs last, so touch mode wins.
        if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
        { 
            using_controller = false;
        }

        // Touch panels are re-enabled every frame while in touch mode. TouchControls stays hidden
        // while the menu is open, so opening the menu does not bring it back.
        if (!using_controller)
        {
            if (ControllerLabels.activeSelf)
            {
                ControllerLabels.SetActive(false);
            }

            if(!TouchControls.activeSelf && !MenuPanel.activeSelf)
            {
                TouchControls.SetActive(true);
            }

            if(!VehicleHeaderPanelTouchMenu.activeSelf)
            {
                VehicleHeaderPanelTouchMenu.SetActive(true);
            }

            if (!VehicleHeaderPanelTouchActionMenu.activeSelf)
            {
                VehicleHeaderPanelTouchActionMenu.SetActive(true);
            }

            PlayerHeaderPanelTouchMenu.SetActive(true);
            PlayerHeaderPanelTouchHome.SetActive(true);
        }

        if (!using_controller && !LC.is_driving)
        {
            // The walking controls are kept off while the tractor chooser panel is open.
            if (!MobileWalkingControls.activeSelf && !choose_tractor_panel.activeSelf)
            {
                MobileWalkingControls.SetActive(true);
            }

            if (MobileSteeringControls.activeSelf)
            {
                MobileSteeringControls.SetActive(false);
            }
        }
        

        if (!using_controller && LC.is_driving)
        {
            // The steering controls stay hidden while the current vehicle is attached as a
            // trailer.
            if (!MobileSteeringControls.activeSelf && !LC.current_vehicle.is_attached_trailer)
            {
                MobileSteeringControls.SetActive(true);
            }

            if (MobileWalkingControls.activeSelf)
            {
                MobileWalkingControls.SetActive(false);
            }

            // throttle_return_timer only advances while driving in touch mode. It is never reset
            // here.
            throttle_return_timer = throttle_return_timer + Time.deltaTime;
        }

        if (!LC.is_driving)
        {
            if(VehicleHeaderPanel.activeSelf)
            {
                VehicleHeaderPanel.SetActive(false);
            }

            // The player header is held off while the tractor chooser is open, matching the
            // walking controls above.
            if(!PlayerHeaderPanel.activeSelf && !choose_tractor_panel.activeSelf)
            {
                PlayerHeaderPanel.SetActive(true);
            }            
        }
        else
        {
            if (!VehicleHeaderPanel.activeSelf)
            {
                VehicleHeaderPanel.SetActive(true);
            }

            if (PlayerHeaderPanel.activeSelf)
            {
                PlayerHeaderPanel.SetActive(false);
            }
        }

        if (using_controller)
        {
            // The controller hint list is 40 units tall per active child. For example, 5 visible
            // hints give a height of 200 at a fixed width of 256.
            int active_frames = 0;

            foreach (Transform t in ControlList.transform)
            {
                if (t.gameObject.activeSelf)
                {
                    active_frames++;
                }
            }

            ControlList.sizeDelta = new Vector2(256, 40 * active_frames);

            // Pad sticks and triggers are pushed into the CrossPlatformInput virtual axes, so
            // gameplay code reads one set of axis names in both input modes. The right stick feeds
            // both Look and Loader.
            CrossPlatformInputManager.SetAxis("Walk_X", InputManager.ActiveDevice.LeftStick.X);
            CrossPlatformInputManager.SetAxis("Walk_Y", InputManager.ActiveDevice.LeftStick.Y);
            CrossPlatformInputManager.SetAxis("Look_X", InputManager.ActiveDevice.RightStick.X);
            CrossPlatformInputManager.SetAxis("Look_Y", InputManager.ActiveDevice.RightStick.Y);
            CrossPlatformInputManager.SetAxis("Loader_X", InputManager.ActiveDevice.RightStick.X);
            CrossPlatformInputManager.SetAxis("Loader_Y", InputManager.ActiveDevice.RightStick.Y);
            CrossPlatformInputManager.SetAxis("Throttle", InputManager.ActiveDevice.RightTrigger.Value);
            CrossPlatformInputManager.SetAxis("Brake", InputManager.ActiveDevice.LeftTrigger.Value);
            CrossPlatformInputManager.SetAxis("Steering", InputManager.ActiveDevice.LeftStickX);
            CrossPlatformInputManager.SetAxis("CameraClick", InputManager.ActiveDevice.RightStickButton.Value);

            // Holding the right bumper turns the right stick's Y axis into a zoom-style pinch
            // value. Look_Y is zeroed so the camera does not pitch at the same time.
            if (InputManager.ActiveDevice.RightBumper.IsPressed)
            {
                CrossPlatformInputManager.SetAxis("PinchValue", InputManager.ActiveDevice.RightStick.Y);
                CrossPlatformInputManager.SetAxis("Look_Y", 0);
            }
            else
            {
                CrossPlatformInputManager.SetAxis("PinchValue", 0);
            }

            // Holding the left bumper disables the external camera. The left bumper is also the
            // modifier that turns the face buttons into ButtonAction1 to ButtonAction4 below, and
            // the plain Action4 and Action3 handlers skip their work while it is held.
            LC.ExternalCamera.enabled = (!InputManager.ActiveDevice.LeftBumper.IsPressed);

            if (InputManager.ActiveDevice.MenuWasPressed)
            {
                ToggleMenu();
            }

            if (InputManager.ActiveDevice.DPadUp.WasPressed)
            {
                ButtonChangeVehicle();
            }

            if (InputManager.ActiveDevice.DPadLeft.WasPressed)
            {
                ButtonChangeCamera();
            }

            // Action4 toggles entering and leaving a vehicle. is_driving is read before the call,
            // so one press does only one of the two.
            if (InputManager.ActiveDevice.Action4.WasPressed && !InputManager.ActiveDevice.LeftBumper.IsPressed)
            {
                if(LC.is_driving)
                {
                    ButtonExitVehicle();
                }
                else
                {
                    ButtonEnterVehicle();
                }                
            }

            if (InputManager.ActiveDevice.LeftBumper.IsPressed && InputManager.ActiveDevice.Action1.WasPressed)
            {
                ButtonAction1();
            }

            if (InputManager.ActiveDevice.LeftBumper.IsPressed && InputManager.ActiveDevice.Action2.WasPressed)
            {
                ButtonAction2();
            }

            if (InputManager.ActiveDevice.LeftBumper.IsPressed && InputManager.ActiveDevice.Action3.WasPressed)
            {
                ButtonAction3();
            }

            if (InputManager.ActiveDevice.LeftBumper.IsPressed && InputManager.ActiveDevice.Action4.WasPressed)
            {
                ButtonAction4();
            }

            if (LC.is_driving && InputManager.ActiveDevice.RightBumper.WasPressed)
            {
                ToggleRange();
            }

            // When not driving, a single Action1 press reaches the garden hose, chainsaw and
            // dealership handlers all in the same frame. Each handler gets the call whether or not
            // its own button is visible.
            if (!LC.is_driving && InputManager.ActiveDevice.Action2.WasPressed)
            {
                ButtonTowRope();
            }

            if (!LC.is_driving && InputManager.ActiveDevice.Action1.WasPressed)
            {
                ButtonGardenHose();
            }

            if (!LC.is_driving && InputManager.ActiveDevice.Action1.WasPressed)
            {
                ButtonChainsaw();
            }

            if (!LC.is_driving && InputManager.ActiveDevice.Action1.WasPressed && !DealershipPanel.activeSelf)
            {
                DealershipOpenClosePanel(true);
            }

            // When driving, Action1 calls both refill handlers at once.
            if (LC.is_driving && InputManager.ActiveDevice.Action1.WasPressed)
            {
                ButtonRefillFuel();
                ButtonRefillFert();
            }

            // This reads label visibility from the previous frame, because the labels are reset
            // and recomputed further down in this method.
            if (LC.is_driving && InputManager.ActiveDevice.Action2.WasPressed && labelAttachTrailer.activeSelf)
            {
                ButtonAttachTrailer();
            }

            if (LC.is_driving && InputManager.ActiveDevice.Action2.WasPressed && labelLoadLivestock.activeSelf)
            {
                ButtonLoadLivestock();
            }

            if (LC.is_driving)
            {
                // Disconnect is offered when anything is attached: the rear hitch, the fh hitch,
                // or an implement on an attached loader.
                if (LC.current_vehicle.connected_implement != null || LC.current_vehicle.fh_connected_implement != null || (LC.current_vehicle.loader_attached && LC.current_vehicle.LoaderControls.connected_implement != null))
                {
                    if (InputManager.ActiveDevice.Action3.WasPressed && !InputManager.ActiveDevice.LeftBumper.IsPressed)
                    {
                        ButtonDisconnectImplement();
                    }
                }
            }

            if (LC.is_driving) 
            {
                // Connect is offered when a nearby implement exists and either hitch is free. If
                // Action3 is pressed while both conditions hold, disconnect runs first and then
                // connect, in the same frame.
                if ((LC.current_vehicle.connected_implement == null && LC.current_vehicle.nearby_implement != null) || (LC.current_vehicle.fh_connected_implement == null && LC.current_vehicle.nearby_implement != null))
                {
                    if(InputManager.ActiveDevice.Action3.WasPressed && !InputManager.ActiveDevice.LeftBumper.IsPressed)
                    {
                        ButtonConnectImplement();
                    }
                }               
            }            

            // The second-hitch handlers use the bumper guard like the first-hitch ones. Disconnect
            // is tested before connect.
            if (LC.is_driving && LC.current_vehicle.connected_implement != null && LC.current_vehicle.connected_implement.connected_trailer != null && InputManager.ActiveDevice.Action2.WasPressed && !InputManager.ActiveDevice.LeftBumper.IsPressed)
            {
                ButtonDisconnectSecondImplement();
            }

            if (LC.is_driving && LC.current_vehicle.connected_implement != null && LC.current_vehicle.connected_implement.nearby_trailer != null && InputManager.ActiveDevice.Action2.WasPressed && !InputManager.ActiveDevice.LeftBumper.IsPressed)
            {
                ButtonConnectSecondImplement();
            }

            if (InputManager.ActiveDevice.DPadDown.WasPressed)
            {
                ButtonDpadDown();
            }
        }



        // From here on, visibility is computed for both input modes, not only for touch.
        if (!LC.is_driving && LC.nearby_vehicle != null)
        {
            buttonEnterVehicle.SetActive(true);
            labelEnterVehicle.SetActive(true);
        }
        else
        {
            buttonEnterVehicle.SetActive(false);
            labelEnterVehicle.SetActive(false);
        }

        if (LC.is_driving)
        {
            if (LC.current_vehicle.connected_implement != null || LC.current_vehicle.fh_connected_implement != null || (LC.current_vehicle.loader_attached && LC.current_vehicle.LoaderControls.connected_implement != null))
            {
                buttonDisconnectImplement.SetActive(true);
            }
            else
            {
                buttonDisconnectImplement.SetActive(false);
            }
        }
        else
        {
            buttonDisconnectImplement.SetActive(false);
        }


        if (LC.is_driving)
        {
            if ((LC.current_vehicle.connected_implement == null && LC.current_vehicle.nearby_implement != null) || (LC.current_vehicle.fh_connected_implement == null && LC.current_vehicle.nearby_implement != null))
            {
                buttonConnectImplement.SetActive(true);
                labelConnectImplement.SetActive(true);
            }
            else
            {
                buttonConnectImplement.SetActive(false);
                labelConnectImplement.SetActive(false);
            }
        }
        else
        {
            buttonConnectImplement.SetActive(false);
            labelConnectImplement.SetActive(false);
        }

        if (LC.is_driving && LC.current_vehicle.connected_implement != null && LC.current_vehicle.connected_implement.connected_trailer != null)
        {
            buttonDisconnectSecondHitch.SetActive(true);
        }
        else
        {
            buttonDisconnectSecondHitch.SetActive(false);
        }

        // A second hitch can be attached only when the first implement has no trailer yet and one
        // is nearby.
        if (LC.is_driving && LC.current_vehicle.connected_implement != null && LC.current_vehicle.connected_implement != null && LC.current_vehicle.connected_implement.connected_trailer == null && LC.current_vehicle.connected_implement.nearby_trailer != null)
        {
            buttonConnectSecondHitch.SetActive(true);
            labelAttachSecondHitch.SetActive(true);
        }
        else
        {
            buttonConnectSecondHitch.SetActive(false);
            labelAttachSecondHitch.SetActive(false);
        }

        if (LC.is_driving && LC.current_vehicle.loader_attached)
        {
            joystickLoader.SetActive(true);
        }
        else
        {
            joystickLoader.SetActive(false);
        }


        if (LC.show_connect_rope || LC.show_disconnect_rope)
        {
            labelTowRope.SetActive(true);
            buttonTowRope.SetActive(true);
        }
        else
        {
            labelTowRope.SetActive(false);
            buttonTowRope.SetActive(false);
        }

        if (LC.show_hydrants)
        {
            buttonGardenHose.SetActive(true);
            labelGardenHose.SetActive(true);              
        }
        else
        {
            buttonGardenHose.SetActive(false);
            labelGardenHose.SetActive(false);
        }

        if (LC.show_fuel)
        {
            buttonRefillFuel.SetActive(true);
            labelRefillFuel.SetActive(true);
        }
        else
        {
            buttonRefillFuel.SetActive(false);
            labelRefillFuel.SetActive(false);
        }

        if (LC.show_fill_fertilizer)
        {
            buttonFillFertilizer.SetActive(true);
            labelFillFertilizer.SetActive(true);
        }
        else
        {
            buttonFillFertilizer.SetActive(false);
            labelFillFertilizer.SetActive(false);
        }

        if (LC.near_tree)
        {
            buttonChainsaw.SetActive(true);
            labelChainsaw.SetActive(true);
        }
        else
        {
            buttonChainsaw.SetActive(false);
            labelChainsaw.SetActive(false);
        }

        if(LC.DLC.showDealershipButton)
        {
            buttonDealershipPanel.SetActive(true);
            lebelDealershipPanel.SetActive(true);
        }
        else
        {
            buttonDealershipPanel.SetActive(false);
            lebelDealershipPanel.SetActive(false);
        }

        // The hunting purchase panel is cleared every frame and shown again only when hunting is
        // locked and the player is next to a stand. Once hunting is unlocked, the stand buttons
        // and panel are reset the same way.
        HuntingPurchasePanel.SetActive(false);

        if(LC.UnlockedHunting)
        {
            buttonEnterStand.SetActive(false);
            buttonHarvestDeer.SetActive(false);
            StandPanel.SetActive(false);

            if (!LC.is_driving && LC.next_to_stand)
            {
                buttonEnterStand.SetActive(true);
            }

            if (!LC.is_driving && LC.next_to_deer)
            {
                buttonHarvestDeer.SetActive(true);
            }

            if (!LC.is_driving && LC.in_deer_stand)
            {
                StandPanel.SetActive(true);
            }
        }
        else
        {
            if (!LC.is_driving && LC.next_to_stand)
            {
                HuntingPurchasePanel.SetActive(true);
            }
        }

        if (LC.is_driving && LC.current_vehicle != null && LC.current_vehicle.connected_implement != null && LC.current_vehicle.connected_implement.equipment_type == ImplementController.EquipmentType.pulling_sled)
        {
            PullingSledPanel.SetActive(true);
            // sled_pull_distance is multiplied by 3.28 and truncated to a whole number. For
            // example, 10 gives 32 on the "Feet Pulled" readout.
            PullingSledDistance.text = "Feet Pulled\n" + ((int)(LC.current_vehicle.connected_implement.sled_pull_distance * 3.28f)).ToString();
            PullingSledWeight.text = "Weight Level\n" + LC.current_vehicle.connected_implement.pull_weight_level.ToString();
        }
        else
        {
            PullingSledPanel.SetActive(false);
        }

        // Resets every implement action label, button and indicator to off or red. The driving
        // block below re-enables only what applies now, and several sources can turn the same
        // button back on.
        labelFoldImplement.SetActive(false);
        labelRaiseImplement.SetActive(false);
        labelActivateImplement.SetActive(false);
        labelFillPlanter.SetActive(false);
        labelChangeSeed.SetActive(false);
        labelAttachTrailer.SetActive(false);
        labelMarkers.SetActive(false);
        labelAuger.SetActive(false);
        labelHireWorker.SetActive(false);
        labelLoaderGrapple.SetActive(false);
        labelLoadLivestock.SetActive(false);
        labelAttachDetachObject.SetActive(false);
        labelAttachDetachObjectRear.SetActive(false);
        buttonFoldUnfold.SetActive(false);
        buttonRaiseLower.SetActive(false);
        buttonActivate.SetActive(false);
        buttonActivateIndicator.color = Color.red;
        buttonAttachedIndicator.color = Color.red;
        buttonFillPlanter.SetActive(false);
        buttonChangeSeed.SetActive(false);
        buttonAttachTrailer.SetActive(false);
        buttonMarkers.SetActive(false);
        buttonAuger.SetActive(false);
        buttonLoaderGrapple.SetActive(false);
        buttonHireWorker.SetActive(false);
        buttonFillCorn.SetActive(false);
        buttonFillWheat.SetActive(false);
        buttonFillSoybeans.SetActive(false);
        buttonFillBarley.SetActive(false);
        buttonFillFeed.SetActive(false);
        buttonGPS.SetActive(false);
        buttonLoadLivestock.SetActive(false);
        buttonAttachDetachObject.SetActive(false);
        buttonAttachDetachObjectRear.SetActive(false);
        buttonBuyHayRound.SetActive(false);
        buttonBuyHaySquare.SetActive(false);
        buttonBuyStrawRound.SetActive(false);
        buttonBuyStrawSquare.SetActive(false);

        if (LC.is_driving)
        {
            if (LC.current_vehicle.show_fold)
            {
                labelFoldImplement.SetActive(true);
                buttonFoldUnfold.SetActive(true);
            }

            if (LC.current_vehicle.show_raise)
            {
                labelRaiseImplement.SetActive(true);
                buttonRaiseLower.SetActive(true);
            }

            if (LC.current_vehicle.show_activate)
            {
                labelActivateImplement.SetActive(true);
                buttonActivate.SetActive(true);
            }

            if (LC.current_vehicle.show_trailer_attach)
            {
                labelAttachTrailer.SetActive(true);
                buttonAttachTrailer.SetActive(true);
            }

            if (LC.current_vehicle.show_auger_fold)
            {
                labelAuger.SetActive(true);
                buttonAuger.SetActive(true);
            }

            if (LC.current_vehicle.show_hire_worker)
            {
                labelHireWorker.SetActive(true);
                buttonHireWorker.SetActive(true);
            }

            if (LC.current_vehicle.connected_implement != null && LC.current_vehicle.connected_implement.show_fold)
            {
                labelFoldImplement.SetActive(true);
                buttonFoldUnfold.SetActive(true);
            }

            if (LC.current_vehicle.connected_implement != null && LC.current_vehicle.connected_implement.connected_trailer != null && LC.current_vehicle.connected_implement.connected_trailer.show_fold)
            {
                labelFoldImplement.SetActive(true);
                buttonFoldUnfold.SetActive(true);
            }

            if (LC.current_vehicle.connected_implement != null && LC.current_vehicle.connected_implement.show_raise)
            {
                labelRaiseImplement.SetActive(true);
                buttonRaiseLower.SetActive(true);
            }

            // The activate indicator turns green if either the rear or the fh implement is active.
            if ((LC.current_vehicle.connected_implement != null && LC.current_vehicle.connected_implement.show_activate) || (LC.current_vehicle.fh_connected_implement != null && LC.current_vehicle.fh_connected_implement.show_activate))
            {
                labelActivateImplement.SetActive(true);
                buttonActivate.SetActive(true);

                if ((LC.current_vehicle.connected_implement != null && LC.current_vehicle.connected_implement.is_active) || (LC.current_vehicle.fh_connected_implement != null && LC.current_vehicle.fh_connected_implement.is_active))
                {
                    buttonActivateIndicator.color = Color.green;
                }
            }

            // Fill planter and change seed always appear together. Either the implement or a
            // planter fill point nearby can trigger them.
            if ((LC.current_vehicle.connected_implement != null && LC.current_vehicle.connected_implement.show_planter_fill) || LC.show_fill_planter)
            {
                labelFillPlanter.SetActive(true);
                buttonFillPlanter.SetActive(true);

                labelChangeSeed.SetActive(true);
                buttonChangeSeed.SetActive(true);
            }

            if (LC.current_vehicle.connected_implement != null && LC.current_vehicle.connected_implement.show_planter_marker)
            {
                labelMarkers.SetActive(true);
                buttonMarkers.SetActive(true);
            }

            // The attached indicator turns green when any of the rear implement, its trailer or
            // the loader implement carries attached_PVs. Later checks only ever set it to green,
            // never back to red.
            if (LC.current_vehicle.connected_implement != null && LC.current_vehicle.connected_implement.show_attach_object)
            {
                labelAttachDetachObject.SetActive(true);
                buttonAttachDetachObject.SetActive(true);

                if (LC.current_vehicle.connected_implement.attached_PVs.Count > 0)
                {
                    buttonAttachedIndicator.color = Color.green;
                }
            }

            if (LC.current_vehicle.connected_implement != null && LC.current_vehicle.connected_implement.connected_trailer != null && LC.current_vehicle.connected_implement.connected_trailer.show_attach_object)
            {
                labelAttachDetachObject.SetActive(true);
                buttonAttachDetachObject.SetActive(true);

                if (LC.current_vehicle.connected_implement.connected_trailer.attached_PVs.Count > 0)
                {
                    buttonAttachedIndicator.color = Color.green;
                }
            }

            if (LC.current_vehicle.connected_implement != null && LC.current_vehicle.connected_implement.show_attach_object_rear)
            {
                labelAttachDetachObjectRear.SetActive(true);
                buttonAttachDetachObjectRear.SetActive(true);
            }

            if (LC.current_vehicle.loader_attached && LC.current_vehicle.LoaderControls.connected_implement != null && LC.current_vehicle.LoaderControls.connected_implement.show_attach_object)
            {
                labelAttachDetachObject.SetActive(true);
                buttonAttachDetachObject.SetActive(true);

                if (LC.current_vehicle.LoaderControls.connected_implement.attached_PVs.Count > 0)
                {
                    buttonAttachedIndicator.color = Color.green;
                }
            }


            if ((LC.current_vehicle.loader_attached && LC.current_vehicle.LoaderControls.connected_implement != null && LC.current_vehicle.LoaderControls.connected_implement.show_loader_grapple) || (LC.current_vehicle.connected_implement != null && LC.current_vehicle.connected_implement.show_loader_grapple))
            {
                labelLoaderGrapple.SetActive(true);
                buttonLoaderGrapple.SetActive(true);
            }

            if(LC.grain_platform.show_load_corn)
            {
                buttonFillCorn.SetActive(true);
            }

            if(LC.grain_platform.show_load_wheat)
            {
                buttonFillWheat.SetActive(true);
            }

            if(LC.grain_platform.show_load_soybeans)
            {
                buttonFillSoybeans.SetActive(true);
            }

            if(LC.grain_platform.show_load_barley)
            {
                buttonFillBarley.SetActive(true);
            }

            if(LC.grain_platform.show_load_feed)
            {
                buttonFillFeed.SetActive(true);
            }


            // This block already requires is_driving, yet current_vehicle is null-checked here.
            // The rest of the block dereferences current_vehicle without that check.
            if (LC.current_vehicle != null)
            {
                buttonGPS.SetActive(true);
            }
            

            // The header action drawer slides between x = 0 when open and x = -310 when closed, at
            // 500 units per second. The arrow is rebuilt from identity each frame so its rotation
            // does not build up.
            if(ShowHeaderTouchActions)
            {
                HeaderTouchActionArrow.localRotation = Quaternion.identity;
                HeaderTouchActionArrow.Rotate(0f, 0f, -90.0f);
                HeaderTouchActionList.anchoredPosition = Vector2.MoveTowards(HeaderTouchActionList.anchoredPosition, new Vector2(0, HeaderTouchActionList.anchoredPosition.y), 500.0f * Time.deltaTime);
            }               
            else
            {
                HeaderTouchActionArrow.localRotation = Quaternion.identity;
                HeaderTouchActionArrow.Rotate(0f, 0f, 90.0f);
                HeaderTouchActionList.anchoredPosition = Vector2.MoveTowards(HeaderTouchActionList.anchoredPosition, new Vector2(-310f, HeaderTouchActionList.anchoredPosition.y), 500.0f * Time.deltaTime);
            }                

            if (ShowActionListBottom)
            {
                TouchActionListBottom.gameObject.SetActive(true);

                // The count starts at 1, so the background is one 87-unit slot wider than the
                // visible children. For example, 3 visible children give a width of 87 × 4 = 348.
                int active_frames_bottom = 1;

                foreach (Transform t in TouchActionListBottom)
                {
                    if (t.gameObject.activeSelf)
                    {
                        active_frames_bottom++;
                    }
                }

                TouchActionListBG.sizeDelta = new Vector2(87 * active_frames_bottom, TouchActionListBG.sizeDelta.y);
            }                
            else
            {
                TouchActionListBG.sizeDelta = new Vector2(0f, TouchActionListBG.sizeDelta.y);
                TouchActionListBottom.gameObject.SetActive(false);
            }
                

            // The throttle slider value from 0 to 1 maps the handle position from y = -30 to y =
            // 30. For example, 0.5 puts it at 0.
            ThrottleHandle.anchoredPosition = new Vector2(0.0f, Mathf.Lerp(-30.0f, 30.0f, ThrottleSlider.value));

            if(LC.current_vehicle != null)
            {
                // The absolute speed is clamped to 0–1, so any speed at or above 1 reads as 1.
                ThrottleSliderScript.steering_vel = Mathf.Clamp01(Mathf.Abs(LC.current_vehicle.VP.velMag));
            }            

            if(LC.current_vehicle.connected_implement != null)
            {
                // The first matching loading trigger wins. Its index is stored for the livestock
                // load menu; 0–7 come from the specific barn and lot triggers, and 99 from LYC.
                if(LC.HBC.show_load_trigger0 && LC.HBC.TC.connected_vehicle == LC.current_vehicle)
                {
                    buttonLoadLivestock.SetActive(true);
                    labelLoadLivestock.SetActive(true);
                    loading_menu_animals_area_selection = 0;
                }
                else if(LC.HBC.show_load_trigger1 && LC.HBC.TC.connected_vehicle == LC.current_vehicle)
                {
                    buttonLoadLivestock.SetActive(true);
                    labelLoadLivestock.SetActive(true);
                    loading_menu_animals_area_selection = 1;
                }
                else if(LC.DFC.show_load_trigger && LC.DFC.TC.connected_vehicle == LC.current_vehicle)
                {
                    buttonLoadLivestock.SetActive(true);
                    labelLoadLivestock.SetActive(true);
                    loading_menu_animals_area_selection = 2;
                }
                else if(LC.FLC.show_load_trigger0 && LC.FLC.TC.connected_vehicle == LC.current_vehicle)
                {
                    buttonLoadLivestock.SetActive(true);
                    labelLoadLivestock.SetActive(true);
                    loading_menu_animals_area_selection = 3;
                }
                else if(LC.FLC.show_load_trigger1 && LC.FLC.TC.connected_vehicle == LC.current_vehicle)
                {
                    buttonLoadLivestock.SetActive(true);
                    labelLoadLivestock.SetActive(true);
                    loading_menu_animals_area_selection = 4;
                }
                else if(LC.BC.show_load_trigger0 && LC.BC.TC.connected_vehicle == LC.current_vehicle)
                {
                    buttonLoadLivestock.SetActive(true);
                    labelLoadLivestock.SetActive(true);
                    loading_menu_animals_area_selection = 5;
                }
                else if(LC.BC.show_load_trigger1 && LC.BC.TC.connected_vehicle == LC.current_vehicle)
                {
                    buttonLoadLivestock.SetActive(true);
                    labelLoadLivestock.SetActive(true);
                    loading_menu_animals_area_selection = 6;
                }
                else if(LC.BC.show_load_trigger2 && LC.BC.TC.connected_vehicle == LC.current_vehicle)
                {
                    buttonLoadLivestock.SetActive(true);
                    labelLoadLivestock.SetActive(true);
                    loading_menu_animals_area_selection = 7;
                }
                else if(LC.LYC.show_load_trigger && LC.LYC.TC.connected_vehicle == LC.current_vehicle)
                {
                    buttonLoadLivestock.SetActive(true);
                    labelLoadLivestock.SetActive(true);
                    loading_menu_animals_area_selection = 99;
                }
            }
        }

        map_update_timer = map_update_timer + Time.deltaTime;

        // Redraws the full map at most about every 2 seconds while the quadrant image is visible.
        // map_update_timer is not reset here. The lighter UpdateMap call below runs every frame.
        if (map_quadrant_image.gameObject.activeSelf && map_update_timer > 2.0f)
        {
            UpdateMap(true,false);
        }

        UpdateMap(false, true);

        if (MapEquipmentPanel.activeInHierarchy)
        {
            // Any exception from building the equipment list is swallowed, so a failure there
            // cannot stop the rest of this frame's overlay update.
            try
            {
                GenerateMapEquipmentSelection();
            }
            catch { }                
        }

        // The header is hidden while the menu, livestock load or dealership panel is open, and
        // returns once all three are closed. TouchControls is hidden under the same panels but is
        // brought back only by the touch-mode block.
        if (Header.activeSelf)
        {
            if(MenuPanel.activeSelf || LivestockLoadPanel.activeSelf || DealershipPanel.activeSelf)
            {
                Header.SetActive(false);
            }            
        }
        else
        {
            if ((!Header.activeSelf && !MenuPanel.activeSelf && !LivestockLoadPanel.activeSelf && !DealershipPanel.activeSelf))
            {
                Header.SetActive(true);
            }
        }    

        if(TouchControls.activeSelf)
        {
            if(MenuPanel.activeSelf || LivestockLoadPanel.activeSelf || DealershipPanel.activeSelf)
            {
                TouchControls.SetActive(false);
            }
        }       

        // In multiplayer, only the master client sees the money figure. Other clients see "----".
        if(LC.playing_multiplayer && !PhotonNetwork.isMasterClient)
        {
            header_money_text.text = "----";
        }
        else
        {
            header_money_text.text = "$" + Mathf.RoundToInt(LC.PlayerMoney).ToString("N0");
        }
        
        // monthCounter is 1-based. The day shows the first three letters of the month name, such
        // as "Mar 5".
        header_day_text.text = LC.weather.MonthNames[LC.weather.monthCounter - 1].Substring(0, 3) + " " + LC.weather.dayCounter;
        // Converts to a 12-hour clock with no AM/PM. For example, hour 0 shows 12, hour 13 shows 1
        // and hour 12 shows 12.
        int clock_hour = LC.weather.hourCounter % 12;

        if (clock_hour == 0)
        {
            clock_hour = 12;
        }
        header_clock_text.text = clock_hour.ToString() + ":" + LC.weather.minuteCounter.ToString("00");

        if (LC.playing_multiplayer && !PhotonNetwork.isMasterClient)
        {
            current_money.text = "----";
        }
        else
        {
            current_money.text = "$" + LC.PlayerMoney.ToString("N0");
        }        

        // From month 10 onward, rain shows as snow and storm shows as blizzard. Codes not listed
        // here fall back to the sunny icon. The next-day icon below uses the current month, not
        // the month of the next day.
        if(LC.weather.weatherForecaster == 1)
        {
            header_weather_icon_1.sprite = weather_foggy;
        }
        else if(LC.weather.weatherForecaster == 2)
        {
            if(LC.weather.monthCounter >= 10)
            {
                header_weather_icon_1.sprite = weather_snow;
            }
            else
            {
                header_weather_icon_1.sprite = weather_raining;
            }
        }
        else if(LC.weather.weatherForecaster == 3 || LC.weather.weatherForecaster == 12)
        {
            if (LC.weather.monthCounter >= 10)
            {
                header_weather_icon_1.sprite = weather_blizzard;
            }
            else
            {
                header_weather_icon_1.sprite = weather_storm;
            }
        }
        else if(LC.weather.weatherForecaster == 4 || LC.weather.weatherForecaster == 7 || LC.weather.weatherForecaster == 11)
        {
            header_weather_icon_1.sprite = weather_cloudy;
        }
        else
        {
            header_weather_icon_1.sprite = weather_sunny;
        }

        if(LC.weather.weatherForecaster_next == 1)
        {
            header_weather_icon_2.sprite = weather_foggy;
        }
        else if(LC.weather.weatherForecaster_next == 2)
        {
            if(LC.weather.monthCounter >= 10)
            {
                header_weather_icon_2.sprite = weather_snow;
            }
            else
            {
                header_weather_icon_2.sprite = weather_raining;
            }
        }
        else if (LC.weather.weatherForecaster_next == 3 || LC.weather.weatherForecaster_next == 12)
        {
            if (LC.weather.monthCounter >= 10)
            {
                header_weather_icon_2.sprite = weather_blizzard;
            }
            else
            {
                header_weather_icon_2.sprite = weather_storm;
            }
        }
        else if (LC.weather.weatherForecaster_next == 4 || LC.weather.weatherForecaster_next == 7 || LC.weather.weatherForecaster_next == 11)
        {
            header_weather_icon_2.sprite = weather_cloudy;
        }
        else
        {
            header_weather_icon_2.sprite = weather_sunny;
        }

        if (LC.is_driving && LC.current_vehicle != null)
        {                
            // velMag is multiplied by 2.236 and rounded, so 10 shows as 22.
            header_speed_text.text = Mathf.RoundToInt(LC.current_vehicle.VP.velMag * 2.236f).ToString();
            header_fuel_text.text = (100f * LC.current_vehicle.fuel_level / LC.current_vehicle.max_fuel_level).ToString("0") + "%";

            // Storage readout priority: the vehicle's own storage, then the rear implement, then
            // that implement's trailer, then an animal count. The trailer branch is chosen by
            // storage > 0 rather than max_storage > 0.
            if(LC.current_vehicle.max_storage > 0)
            {
                if(LC.current_vehicle.crop_type == FieldController.CropType.corn)
                {
                    header_storage_icon.sprite = corn_icon;
                }
                else if (LC.current_vehicle.crop_type == FieldController.CropType.wheat)
                {
                    header_storage_icon.sprite = wheat_icon;
                }
                else if (LC.current_vehicle.crop_type == FieldController.CropType.soybeans)
                {
                    header_storage_icon.sprite = soybeans_icon;
                }
                else if (LC.current_vehicle.crop_type == FieldController.CropType.barley)
                {
                    header_storage_icon.sprite = barley_icon;
                }
                else if (LC.current_vehicle.crop_type == FieldController.CropType.silage || LC.current_vehicle.crop_type == FieldController.CropType.hay)
                {
                    header_storage_icon.sprite = haysilage_icon;
                }
                else
                {
                    header_storage_icon.sprite = default_storage_icon;
                }

                header_storage_text.text = (100f * LC.current_vehicle.storage / LC.current_vehicle.max_storage).ToString("0") + "%";
            }
            else if(LC.current_vehicle.connected_implement != null)
            {
                if(LC.current_vehicle.connected_implement.max_storage > 0)
                {
                    if (LC.current_vehicle.connected_implement.crop_type == FieldController.CropType.corn)
                    {
                        header_storage_icon.sprite = corn_icon;
                    }
                    else if (LC.current_vehicle.connected_implement.crop_type == FieldController.CropType.wheat)
                    {
                        header_storage_icon.sprite = wheat_icon;
                    }
                    else if (LC.current_vehicle.connected_implement.crop_type == FieldController.CropType.soybeans)
                    {
                        header_storage_icon.sprite = soybeans_icon;
                    }
                    else if (LC.current_vehicle.connected_implement.crop_type == FieldController.CropType.barley)
                    {
                        header_storage_icon.sprite = barley_icon;
                    }
                    else if (LC.current_vehicle.connected_implement.crop_type == FieldController.CropType.silage || LC.current_vehicle.connected_implement.crop_type == FieldController.CropType.hay)
                    {
                        header_storage_icon.sprite = haysilage_icon;
                    }
                    else
                    {
                        header_storage_icon.sprite = default_storage_icon;
                    }

                    header_storage_text.text = (100f * LC.current_vehicle.connected_implement.storage / LC.current_vehicle.connected_implement.max_storage).ToString("0") + "%";
                }
                else if(LC.current_vehicle.connected_implement.connected_trailer != null && LC.current_vehicle.connected_implement.connected_trailer.storage > 0)
                {
                    if (LC.current_vehicle.connected_implement.connected_trailer.crop_type == FieldController.CropType.corn)
                    {
                        header_storage_icon.sprite = corn_icon;
                    }
                    else if (LC.current_vehicle.connected_implement.connected_trailer.crop_type == FieldController.CropType.wheat)
                    {
                        header_storage_icon.sprite = wheat_icon;
                    }
                    else if (LC.current_vehicle.connected_implement.connected_trailer.crop_type == FieldController.CropType.soybeans)
                    {
                        header_storage_icon.sprite = soybeans_icon;
                    }
                    else if (LC.current_vehicle.connected_implement.connected_trailer.crop_type == FieldController.CropType.barley)
                    {
                        header_storage_icon.sprite = barley_icon;
                    }
                    else if (LC.current_vehicle.connected_implement.connected_trailer.crop_type == FieldController.CropType.silage || LC.current_vehicle.connected_implement.connected_trailer.crop_type == FieldController.CropType.hay)
                    {
                        header_storage_icon.sprite = haysilage_icon;
                    }
                    else
                    {
                        header_storage_icon.sprite = default_storage_icon;
                    }

                    header_storage_text.text = (100f * LC.current_vehicle.connected_implement.connected_trailer.storage / LC.current_vehicle.connected_implement.connected_trailer.max_storage).ToString("0") + "%";
                }
                else if(LC.current_vehicle.connected_implement.max_animals > 0 && LC.current_vehicle.connected_implement.TC != null)
                {                    
                    header_storage_icon.sprite = default_storage_icon;
                    // Shows the animal load as a percentage. For example, 6 animals with
                    // max_animals 20 shows 30%.
                    header_storage_text.text = (100f * LC.current_vehicle.connected_implement.TC.animals.Count / LC.current_vehicle.connected_implement.max_animals).ToString("0") + "%";
                }
                else
                {
                    header_storage_text.text = string.Empty;
                    header_storage_icon.sprite = default_storage_icon;
                }
            }
            else
            {
                header_storage_text.text = string.Empty;
                header_storage_icon.sprite = default_storage_icon;
            }

            // The implement's moisture reading takes priority over the vehicle's. A value of zero
            // or below shows nothing.
            if (LC.current_vehicle.connected_implement != null && LC.current_vehicle.connected_implement.moisture_level > 0)
            {
                header_moisture_text.text = LC.current_vehicle.connected_implement.moisture_level.ToString("0") + "%";
            }
            else if(LC.current_vehicle.moisture_level > 0)
            {
                header_moisture_text.text = LC.current_vehicle.moisture_level.ToString("0") + "%";
            }
            else
            {
                header_moisture_text.text = string.Empty;
            }
        }

        if(MenuMarketPanel.activeInHierarchy)
        {
            // Storage values are divided by 400 before formatting. The lines are in order corn,
            // soybeans, wheat, barley, and the moisture text below follows the same order.
            MarketGrainPlatformStorage.text = FormatNumber(LC.grain_platform.storage_corn / 400.0f) + "\n" + FormatNumber(LC.grain_platform.storage_soybeans / 400.0f) + "\n" + FormatNumber(LC.grain_platform.storage_wheat / 400.0f) + "\n" + FormatNumber(LC.grain_platform.storage_barley / 400.0f);
            MarketGrainPlatformMoisture.text = LC.grain_platform.moisture_corn.ToString("0.0") + "%\n" + LC.grain_platform.moisture_soybeans.ToString("0.0") + "%\n" + LC.grain_platform.moisture_wheat.ToString("0.0") + "%\n" + LC.grain_platform.moisture_barley.ToString("0.0") + "%";
        }

        // The message panel is cleared and rebuilt every frame at 25 units of height per message.
        MessagePanel.gameObject.SetActive(false);
        MessagePanelText.text = string.Empty;

        if (message_array_messages.Count > 0)
        {
            MessagePanel.gameObject.SetActive(true);
            MessagePanel.sizeDelta = new Vector2(MessagePanel.sizeDelta.x, 25 * message_array_messages.Count);
            MessagePanelTextRect.sizeDelta = new Vector2(MessagePanel.sizeDelta.x, 25 * message_array_messages.Count);

            // The keys are copied into a list first, so entries can be removed from both
            // dictionaries inside the loop. An expiring message is still drawn in the frame it is
            // removed.
            List<string> keyList = new List<string>(message_array_messages.Keys);

            foreach (string key in keyList)
            {
                MessagePanelText.text += "-" + message_array_messages[key] + "\n";
                message_array_times[key] -= Time.deltaTime;

                if (message_array_times[key] < 0)
                {
                    message_array_times.Remove(key);
                    message_array_messages.Remove(key);
                }
            }
        }

        // The purchase indices are reset each frame to -1, meaning none. A field within 2 units
        // sets the field index, and only the first such field is used.
        PurchaseFieldBuildingButton.SetActive(false);
        PurchaseFieldIndex = -1;
        PurchaseBuildingIndex = -1;

        if (!LC.is_driving)
        {
            for (int i = 0; i < LC.FieldControllers.Length; ++i)
            {
                if (LC.FieldControllers[i].purchase_transform != null && !LC.FieldControllers[i].is_purchased && Vector3.Distance(LC.Player.transform.position, LC.FieldControllers[i].purchase_transform.position) < 2f)
                {
                    PurchaseFieldBuildingButton.SetActive(true);
                    PurchaseFieldBuildingButtonText.text = "Purchase Field\n$" + LC.FieldControllers[i].purchase_price.ToString("N0");
                    PurchaseFieldIndex = i;
                    break;
                }
            }

            // Buildings are checked separately from fields, so a field index and a building index
            // can both be set in the same frame. The building text then replaces the field text.
            // Building index 0 is the dairy, 1 the hog barn and 2 the feedlot.
            if (!LC.DFC.is_purchased && Vector3.Distance(LC.Player.transform.position, LC.DFC.purchase_transform.position) < 2f)
            {
                PurchaseFieldBuildingButton.SetActive(true);
                PurchaseFieldBuildingButtonText.text = "Purchase Dairy\n$" + LC.DFC.purchase_price.ToString("N0");
                PurchaseBuildingIndex = 0;
            }
            else if (!LC.HBC.is_purchased && Vector3.Distance(LC.Player.transform.position, LC.HBC.purchase_transform.position) < 2f)
            {
                PurchaseFieldBuildingButton.SetActive(true);
                PurchaseFieldBuildingButtonText.text = "Purchase Hog Barn\n$" + LC.HBC.purchase_price.ToString("N0");
                PurchaseBuildingIndex = 1;
            }
            else if (!LC.FLC.is_purchased && Vector3.Distance(LC.Player.transform.position, LC.FLC.purchase_transform.position) < 2f)
            {
                PurchaseFieldBuildingButton.SetActive(true);
                PurchaseFieldBuildingButtonText.text = "Purchase FeedLot\n$" + LC.FLC.purchase_price.ToString("N0");
                PurchaseBuildingIndex = 2;
            }
        }

        IAPMoneyLabel.text = "$" + LC.PlayerMoney.ToString("N0");

        if(settings_panel.activeInHierarchy)
        {
            cloud_status_label.SetActive(CloudOnce.Cloud.IsSignedIn);
            // Restore is offered only after a cloud load has happened, and only when signed in.
            cloud_restore_button.SetActive(CloudOnce.Cloud.IsSignedIn && LC.cloud_loaded);
            cloud_backup_button.SetActive(CloudOnce.Cloud.IsSignedIn);
        }

        if(DLCPanel.activeInHierarchy)
        {
            // The "dlcall" key marks every add-on as owned. Otherwise each "dlcN" key is checked
            // on its own. This code only ever sets the owned markers on and the buy buttons off,
            // and never reverses either.
            if (PlayerPrefs.GetInt("dlcall", 0) == 1)
            {
                DLCALL_Purchased.SetActive(true);
                DLC1_Purchased.SetActive(true);
                DLC2_Purchased.SetActive(true);
                DLC3_Purchased.SetActive(true);
                DLC4_Purchased.SetActive(true);
                DLC5_Purchased.SetActive(true);
                DLC6_Purchased.SetActive(true);
                DLC7_Purchased.SetActive(true);
                DLC8_Purchased.SetActive(true);
                DLC9_Purchased.SetActive(true);
                DLC10_Purchased.SetActive(true);
                DLC11_Purchased.SetActive(true);
                DLC12_Purchased.SetActive(true);
                DLC13_Purchased.SetActive(true);
                DLC14_Purchased.SetActive(true);
                DLC15_Purchased.SetActive(true);

                buttonDLCALL.SetActive(false);
                buttonDLC1.SetActive(false);
                buttonDLC2.SetActive(false);
                buttonDLC3.SetActive(false);
                buttonDLC4.SetActive(false);
                buttonDLC5.SetActive(false);
                buttonDLC6.SetActive(false);
                buttonDLC7.SetActive(false);
                buttonDLC8.SetActive(false);
                buttonDLC9.SetActive(false);
                buttonDLC10.SetActive(false);
                buttonDLC11.SetActive(false);
                buttonDLC12.SetActive(false);
                buttonDLC13.SetActive(false);
                buttonDLC14.SetActive(false);
                buttonDLC15.SetActive(false);
            }
            else
            {
                if (PlayerPrefs.GetInt("dlc1", 0) == 1)
                {
                    DLC1_Purchased.SetActive(true);
                    buttonDLC1.SetActive(false);
                }

                if (PlayerPrefs.GetInt("dlc2", 0) == 1)
                {
                    DLC2_Purchased.SetActive(true);
                    buttonDLC2.SetActive(false);
                }

                if (PlayerPrefs.GetInt("dlc3", 0) == 1)
                {
                    DLC3_Purchased.SetActive(true);
                    buttonDLC3.SetActive(false);
                }

                if (PlayerPrefs.GetInt("dlc4", 0) == 1)
                {
                    DLC4_Purchased.SetActive(true);
                    buttonDLC4.SetActive(false);
                }

                if (PlayerPrefs.GetInt("dlc5", 0) == 1)
                {
                    DLC5_Purchased.SetActive(true);
                    buttonDLC5.SetActive(false);
                }

                if (PlayerPrefs.GetInt("dlc6", 0) == 1)
                {
                    DLC6_Purchased.SetActive(true);
                    buttonDLC6.SetActive(false);
                }

                if (PlayerPrefs.GetInt("dlc7", 0) == 1)
                {
                    DLC7_Purchased.SetActive(true);
                    buttonDLC7.SetActive(false);
                }

                if (PlayerPrefs.GetInt("dlc8", 0) == 1)
                {
                    DLC8_Purchased.SetActive(true);
                    buttonDLC8.SetActive(false);
                }

                if (PlayerPrefs.GetInt("dlc9", 0) == 1)
                {
                    DLC9_Purchased.SetActive(true);
                    buttonDLC9.SetActive(false);
                }

                if (PlayerPrefs.GetInt("dlc10", 0) == 1)
                {
                    DLC10_Purchased.SetActive(true);
                    buttonDLC10.SetActive(false);
                }

                if (PlayerPrefs.GetInt("dlc11", 0) == 1)
                {
                    DLC11_Purchased.SetActive(true);
                    buttonDLC11.SetActive(false);
                }

                if (PlayerPrefs.GetInt("dlc12", 0) == 1)
                {
                    DLC12_Purchased.SetActive(true);
                    buttonDLC12.SetActive(false);
                }

                if (PlayerPrefs.GetInt("dlc13", 0) == 1)
                {
                    DLC13_Purchased.SetActive(true);
                    buttonDLC13.SetActive(false);
                }

                if (PlayerPrefs.GetInt("dlc14", 0) == 1)
                {
                    DLC14_Purchased.SetActive(true);
                    buttonDLC14.SetActive(false);
                }

                if (PlayerPrefs.GetInt("dlc15", 0) == 1)
                {
                    DLC15_Purchased.SetActive(true);
                    buttonDLC15.SetActive(false);
                }
            }
        }

        if(ServicesPanel.activeInHierarchy)
        {
            // The crop duster marker follows whether the plane object is active.
            CD_Hired.SetActive(false);

            if(LC.CropDusterPlane.gameObject.activeSelf)
            {
                CD_Hired.SetActive(true);
            }
        }

        // The hay and straw buy buttons are turned off earlier in the frame, so they show only
        // while LYC's show_hay_purchase flag is set. This check runs whether or not the player is
        // driving.
        if(LC.LYC.show_hay_purchase)
        {
            buttonBuyHayRound.SetActive(true); 
            buttonBuyHaySquare.SetActive(true);
            buttonBuyStrawRound.SetActive(true);
            buttonBuyStrawSquare.SetActive(true);
        }
    }    
}
