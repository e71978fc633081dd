using InControl;
using UnityEngine;
using Xunit;

// Starts the level as a player would and steps it.
static class Play
{
    public static InputDevice pad => InputManager.ActiveDevice;

    public static LevelController Start(LevelController LC = null)
    {
        LC = LC ?? Level.Build();
        LC.IC.LoadSPGame();
        Level.Run(0.2f);
        return LC;
    }

    // Joins room ABCD, which another device hosts; the host's implements arrive as network objects.
    public static LevelController Join(LevelController LC = null)
    {
        LC = LC ?? Level.Build();
        PhotonNetwork.HostElsewhere("ABCD", "Host");
        Level.Run(0.1f);
        LC.IC.JoinGameIDInput.text = "ABCD";
        LC.IC.JoinGameNameInput.text = "Bob";
        LC.IC.JoinMPGame();
        Level.Run(0.2f);
        foreach (ImplementController implement in Object.FindObjectsOfType<ImplementController>())
        {
            implement.gameObject.SendMessage("OnPhotonInstantiate", new PhotonMessageInfo { sender = PhotonNetwork.masterClient });
        }
        return LC;
    }

    public static VehicleController Drive(LevelController LC)
    {
        LC.IC.ButtonEnterVehicle();
        Frame();
        return LC.current_vehicle;
    }

    public static void Frame() => Engine.RunFrame(1f / 30f);

    // Presses a gamepad button for one frame.
    public static void Press(InputControl button)
    {
        button.Set(1f);
        Frame();
        button.Set(0f);
    }

    public static void NoErrors() => Assert.DoesNotContain(Debug.messages, m => m.StartsWith("Exception") || m.StartsWith("Error"));
}
