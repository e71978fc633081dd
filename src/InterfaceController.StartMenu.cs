using UnityEngine;
using UnityEngine.UI;

public partial class InterfaceController : MonoBehaviour {

	public void CloseGame()
	{
		// Photon disconnects only when the multiplayer flag is set; single player quits without a
		// network call.
		if (LC.playing_multiplayer) {PhotonNetwork.Disconnect();}
		Application.Quit();
	}

	public void LoadSPGame()
	{
		// Repeated clicks return here once loading is flagged, so only one load coroutine starts.
		if (LC.loading_game){return;}
		LC.loading_game = true;
		LC.playing_multiplayer = false;
		PhotonNetwork.offlineMode = true;
		StartCoroutine (LC.LoadGame ());
	}

	public void HostMPGame()
	{
		// Names under three characters stop here, before any multiplayer state changes.
		if (HostGameNameInput.text.Length < 3){SM_Status.text = "Please Enter Name!"; return;}
		LC.playing_multiplayer = true;
		PhotonNetwork.offlineMode = false;
		PhotonNetwork.playerName = HostGameNameInput.text;
		PlayerPrefs.SetString ("PlayerName", PhotonNetwork.playerName);
		PlayerPrefs.Save ();
		LC.MC.HostGame (PlayerPrefs.GetString("device_id").ToUpper());
	}

	public void JoinMPGame()
	{
		// The ID must be exactly four characters: "AB1" and "ABCDE" both fail.
		if (JoinGameIDInput.text.Length != 4){SM_Status.text = "Enter Correct Device ID!"; return;}
		if (JoinGameNameInput.text.Length < 3){SM_Status.text = "Please Enter Name!"; return;}
		LC.playing_multiplayer = true;
		PhotonNetwork.offlineMode = false;
		PhotonNetwork.playerName = JoinGameNameInput.text;
		PlayerPrefs.SetString ("PlayerName", PhotonNetwork.playerName);
		PlayerPrefs.Save ();
		// The ID is upper-cased here, as the host's device ID is, so "ab12" matches "AB12".
		LC.MC.JoinGame (JoinGameIDInput.text.ToUpper());
	}

}
