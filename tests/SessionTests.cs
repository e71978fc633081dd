using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SessionTests
{
    [Fact]
    public void SinglePlayerLoadsOnceAndOpensTheLevel()
    {
        LevelController LC = Level.Build();
        LC.IC.LoadSPGame();
        LC.IC.LoadSPGame();
        Assert.True(LC.loading_game);
        Level.Run(0.5f);
        Assert.False(LC.loading_game);
        Assert.False(LC.IC.StartMenu.activeSelf);
        Assert.False(LC.IC.loading_image.activeSelf);
        Assert.Equal("Tractor", Assert.Single(LC.Vehicles).name);
        Assert.Equal("Livestock Trailer", Assert.Single(LC.Implements).name);
        Assert.True(PhotonNetwork.offlineMode && PhotonNetwork.inRoom && !LC.playing_multiplayer);
        Play.NoErrors();
    }
}

public class MultiplayerSessionTests
{
    [Fact]
    public void HostsUnderThisDevicesCode()
    {
        LevelController LC = Level.Build();
        Level.Run(0.1f);
        InterfaceController IC = LC.IC;
        string code = PlayerPrefs.GetString("device_id");
        Assert.Matches("^[0-9A-F]{4}$", code);
        IC.HostGameNameInput.text = "Al";
        IC.HostMPGame();
        Play.Frame();
        Assert.Equal("Please Enter Name!", IC.SM_Status.text);
        Assert.False(PhotonNetwork.connected || LC.playing_multiplayer);

        IC.HostGameNameInput.text = "Alice";
        IC.HostMPGame();
        IC.HostMPGame();
        Play.Frame();
        Assert.Equal("Hosting Game...", IC.SM_Status.text);
        Play.Frame();
        Assert.Equal("Joined, Loading Game...", IC.SM_Status.text);
        Level.Run(0.2f);
        Assert.Equal("Alice", PlayerPrefs.GetString("PlayerName"));
        Assert.Equal(code, PlayerPrefs.GetString("device_id"));
        Assert.Equal(code, PhotonNetwork.room.name);
        Assert.Equal(4, PhotonNetwork.room.options.MaxPlayers);
        Assert.True(PhotonNetwork.isMasterClient && LC.playing_multiplayer && !PhotonNetwork.offlineMode);
        Assert.False(IC.StartMenu.activeSelf);
        Assert.Single(LC.Implements);
        Assert.Single(LC.Vehicles);
        Assert.Single(PhotonNetwork.room.players);
        Assert.Single(Object.FindObjectsOfType<PhotonView>(), v => v.name == "PlayerCapsule");
        PhotonNetwork.PlayerJoins("Bob");
        PhotonNetwork.PlayerJoins("Cy");
        PhotonNetwork.PlayerJoins("Di");
        Assert.Null(PhotonNetwork.PlayerJoins("Ed"));
        Assert.False(LC.MC.PlayerCapsule.GetComponent<MeshRenderer>().enabled);
        Assert.False(LC.MC.PlayerCapsule.transform.GetChild(0).gameObject.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void JoinsARoomByItsCodeOrFallsBackOffline()
    {
        LevelController LC = Level.Build();
        Room abcd = PhotonNetwork.HostElsewhere("ABCD", "Host");
        Level.Run(0.1f);
        InterfaceController IC = LC.IC;
        IC.JoinGameIDInput.text = "AB";
        IC.JoinGameNameInput.text = "Bob";
        IC.JoinMPGame();
        Assert.Equal("Enter Correct Device ID!", IC.SM_Status.text);
        IC.JoinGameIDInput.text = "abcd";
        IC.JoinGameNameInput.text = "Bo";
        IC.JoinMPGame();
        Assert.Equal("Please Enter Name!", IC.SM_Status.text);
        Assert.False(PhotonNetwork.connected);

        IC.JoinGameIDInput.text = "wxyz";
        IC.JoinGameNameInput.text = "Bob";
        IC.JoinMPGame();
        Level.Run(0.2f);
        Assert.Equal("Failed to Join: Game does not exist", IC.SM_Status.text);
        Assert.True(PhotonNetwork.offlineMode && !LC.playing_multiplayer);
        Assert.True(IC.StartMenu.activeSelf);

        IC.JoinGameIDInput.text = "abcd";
        abcd.players.AddRange(new[] { new PhotonPlayer("Cy"), new PhotonPlayer("Di"), new PhotonPlayer("Ed") });
        IC.JoinMPGame();
        Level.Run(0.2f);
        Assert.Equal("Failed to Join: Game full", IC.SM_Status.text);
        abcd.players.RemoveRange(1, 3);
        IC.JoinMPGame();
        IC.JoinMPGame();
        Level.Run(0.2f);
        Assert.Equal("ABCD", PhotonNetwork.room.name);
        Assert.False(PhotonNetwork.isMasterClient);
        Assert.Equal(2, PhotonNetwork.room.players.Count);
        Assert.True(LC.playing_multiplayer && !IC.StartMenu.activeSelf);
        Assert.Equal("----", IC.header_money_text.text);
        Play.NoErrors();
    }

    [Fact]
    public void CloseLeavesAMultiplayerSessionFirst()
    {
        LevelController LC = Play.Start();
        LC.IC.CloseGame();
        Assert.True(Application.quit_requested);
        Assert.True(PhotonNetwork.inRoom && PhotonNetwork.offlineMode);

        LC = Level.Build();
        LC.IC.HostGameNameInput.text = "Alice";
        LC.IC.HostMPGame();
        Level.Run(0.2f);
        Assert.True(PhotonNetwork.inRoom && !Application.quit_requested);
        LC.IC.CloseGame();
        Assert.False(PhotonNetwork.inRoom || PhotonNetwork.connected);
        Assert.True(Application.quit_requested);
    }
}
