// Starts the game as the engine would: builds the level, takes the start menu's path from the
// arguments (none: Single Player; "host NAME"; "join CODE NAME"), runs a few seconds of frames and
// prints what the HUD shows.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        LevelController LC = Level.Build();
        InterfaceController IC = LC.IC;
        // Another device hosts room ABCD on the server.
        PhotonNetwork.HostElsewhere("ABCD", "Host");
        Level.Run(0.1f);
        if (args.Length >= 2 && args[0] == "host")
        {
            IC.HostGameNameInput.text = args[1];
            IC.HostMPGame();
        }
        else if (args.Length >= 3 && args[0] == "join")
        {
            IC.JoinGameIDInput.text = args[1];
            IC.JoinGameNameInput.text = args[2];
            IC.JoinMPGame();
        }
        else
        {
            IC.LoadSPGame();
        }
        for (int frame = 0; frame < 90 && !Application.quit_requested; frame++)
        {
            Engine.RunFrame(1f / 30f);
            if (frame == 1 && LC.playing_multiplayer && !PhotonNetwork.isMasterClient)
            {
                // The host's implements reach a joining player as network objects.
                foreach (ImplementController implement in UnityEngine.Object.FindObjectsOfType<ImplementController>())
                {
                    implement.gameObject.SendMessage("OnPhotonInstantiate", new PhotonMessageInfo { sender = PhotonNetwork.masterClient });
                }
            }
        }
        Console.WriteLine("Status: " + IC.SM_Status.text);
        Console.WriteLine("Session: " + (LC.playing_multiplayer ? "multiplayer " + (PhotonNetwork.isMasterClient ? "host" : "client") + " in room " + PhotonNetwork.room?.name : "single player"));
        Console.WriteLine("Start menu: " + (IC.StartMenu.activeSelf ? "shown" : "hidden") + ", vehicles " + LC.Vehicles.Count + ", implements " + LC.Implements.Count);
        Console.WriteLine("Header: " + string.Join(" | ", IC.header_money_text.text, IC.header_day_text.text, IC.header_clock_text.text, IC.header_speed_text.text, IC.header_fuel_text.text, IC.header_storage_text.text));
        Console.WriteLine("Buttons: " + string.Join(", ", typeof(InterfaceController).GetFields()
            .Where(f => f.Name.StartsWith("button") && f.FieldType == typeof(GameObject) && ((GameObject)f.GetValue(IC)).activeInHierarchy)
            .Select(f => f.Name)));
        foreach (string message in Debug.messages.Where(m => m.StartsWith("Error") || m.StartsWith("Exception")).Distinct())
        {
            Console.WriteLine(message);
        }
        return 0;
    }
}
