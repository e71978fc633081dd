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
