using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Ionic.Zlib;
using System;

public class MultiplayerController : MonoBehaviour
{
	public string multiplayer_version;
	public PhotonView photonView;
	public LevelController LC;
	public GameObject PlayerCapsule;
	public float field_timer;
	public float weather_timer;
	public float field_timer_length;
	public float weather_timer_length;

	private string device_id_to_join;
	private bool hosting_game;
	private bool joining_game;

	//keep track of all player locations, client ID, Vector3
	Dictionary<int, Vector3> PlayersLocations = new Dictionary<int, Vector3>();
	Dictionary<int, int> PlayersLatestField = new Dictionary<int, int>();

	//array of lists of client IDs
	List<int>[] FieldsFullUpdate = new List<int>[16];
	List<int>[] FieldsPartialUpdate = new List<int>[16];

	//time from master client, used to sync regrowth
	public static float network_time = 0f;

	bool[] fields_owned_array = new bool[16];

	void Start()
	{
		PhotonNetwork.autoJoinLobby = false;
		PhotonNetwork.UsePrefabCache = false;

		for (int i = 0; i < FieldsFullUpdate.Length; i++)
		{
			FieldsFullUpdate[i] = new List<int>();
			FieldsPartialUpdate[i] = new List<int>();
		}
	}

	void Update()
	{
		//exit update function if we're not in a multiplayer session OR we aren't supposed to be playing multiplayer
		if (!PhotonNetwork.connectedAndReady || !PhotonNetwork.inRoom || !LC.playing_multiplayer)
		{
			return;
		}

		//keep time between all clients synced, used for regrowth
		network_time = (float)PhotonNetwork.time;

		//update player visible capsule to use until we finish making custom player
		if (PlayerCapsule)
		{
			PlayerCapsule.transform.position = LC.Player.transform.position;
		}

		//only run non-client specific code on master client
		if (PhotonNetwork.isMasterClient)
		{
			//timer to iterate over each field, determine which have gone through change, 
			//and which players need to be updated
			field_timer += Time.deltaTime;
			if (field_timer > field_timer_length)
			{
				field_timer = 0f;

				//reset all arrays
				for (int i = 0; i < FieldsFullUpdate.Length; i++)
				{
					FieldsFullUpdate[i].Clear();
					FieldsPartialUpdate[i].Clear();
				}

				//for each player connected to room
				for (int i = 0; i < PhotonNetwork.otherPlayers.Length; i++)
				{
					//check if it's actually in our saved list (should always be in here but just in case)
					if (PlayersLocations.ContainsKey(PhotonNetwork.otherPlayers[i].ID))
					{
						//if the player hasn't changed fields, only send the current tile states
						if (PlayersLatestField[PhotonNetwork.otherPlayers[i].ID] == GetFieldNumber(PlayersLocations[PhotonNetwork.otherPlayers[i].ID]))
						{
							//add player client ID to list for their field tiles
							FieldsPartialUpdate[GetFieldNumber(PlayersLocations[PhotonNetwork.otherPlayers[i].ID])].Add(PhotonNetwork.otherPlayers[i].ID);
						}
						else //if the player has changed fields (or is new) send all current field tile states, plus all weeds and treelog data
						{
							//add player client ID to list for their field tile, weeds, and treelogs
							FieldsFullUpdate[GetFieldNumber(PlayersLocations[PhotonNetwork.otherPlayers[i].ID])].Add(PhotonNetwork.otherPlayers[i].ID);
						}

						//record the players field number
						PlayersLatestField[PhotonNetwork.otherPlayers[i].ID] = GetFieldNumber(PlayersLocations[PhotonNetwork.otherPlayers[i].ID]);
					}
				}

				//iterate over which fields need updating
				for (int i = 0; i < LC.FieldControllers.Length; i++)
				{
					//if this field needs to update 
					//(we only have to do this once, even if there are 3 players on the field, it sends the data back to all clients)
					if (FieldsPartialUpdate[i].Count > 0)
					{
						//send the data for this field, this field #, the arrays of client ids that need updating, with flag for partial update only
						//(SendFieldData will take the field data package, zip it, break it into chunks, and send it out)
						LC.FieldControllers[i].SendFieldData(FieldsPartialUpdate[i].ToArray(), false, false);
					}
					//if this field needs a full update
					if (FieldsFullUpdate[i].Count > 0)
					{
						//send the data for this field, this field #, the arrays of client ids that need updating, no flag for partial update only
						LC.FieldControllers[i].SendFieldData(FieldsFullUpdate[i].ToArray(), true, true);
					}
				}
			}

			//sync all attached implement PVs if the implement master changes owners
			for (int i = 0; i < LC.Implements.Count; i++)
			{
				if (LC.Implements[i].attached_PVs.Count > 0)
				{
					for (int j = 0; j < LC.Implements[i].attached_PVs.Count; j++)
					{
						if (LC.Implements[i].PV.owner != LC.Implements[i].attached_PVs[j].owner)
						{
							LC.Implements[i].attached_PVs[j].TransferOwnership(LC.Implements[i].PV.owner);
						}
					}
				}
				//if up logs grapple, accounting for all player clients and master, move logs close to grapple to that owner
				//as a log moves away from an owner, the closest owner will transfer back to master (if there are no players close by)
				//master always holds onto the grapple the longest
				if (LC.Implements[i].equipment_type == ImplementController.EquipmentType.log_grapple &&
					LC.Implements[i].connected_vehicle != null)
				{
					if (LC.Implements[i].connected_vehicle.is_mp_driven)
					{
						for (int j = 0; j < LC.SmallLogs.Count; j++)
						{
							if (Vector3.Distance(LC.Implements[i].transform.position, LC.SmallLogs[j].position) < 2f)
							{
								PhotonView pv = LC.SmallLogs[j].GetComponent<PhotonView>();
								if (pv.owner != LC.Implements[i].PV.owner)
								{
									pv.TransferOwnership(LC.Implements[i].PV.owner);
								}
							}
						}
						for (int j = 0; j < LC.MediumLogs.Count; j++)
						{
							if (Vector3.Distance(LC.Implements[i].transform.position, LC.MediumLogs[j].position) < 2f)
							{
								PhotonView pv = LC.MediumLogs[j].GetComponent<PhotonView>();
								if (pv.owner != LC.Implements[i].PV.owner)
								{
									pv.TransferOwnership(LC.Implements[i].PV.owner);
								}
							}
						}
						for (int j = 0; j < LC.LargeLogs.Count; j++)
						{
							if (Vector3.Distance(LC.Implements[i].transform.position, LC.LargeLogs[j].position) < 2f)
							{
								PhotonView pv = LC.LargeLogs[j].GetComponent<PhotonView>();
								if (pv.owner != LC.Implements[i].PV.owner)
								{
									pv.TransferOwnership(LC.Implements[i].PV.owner);
								}
							}
						}
					}
				}
			}

			//sync master weather, crop moisture, and day and night
			weather_timer += Time.deltaTime;
			if (weather_timer > weather_timer_length)
			{
				weather_timer = 0f;

				for (int i = 0; i < 16; i++)
				{
					fields_owned_array[i] = LC.FieldControllers[i].is_purchased;
				}

                photonView.RPC("SyncWeather", PhotonTargets.Others, new object[]
                {
                    LC.weather.yearCounter,
                    LC.weather.monthCounter,
                    LC.weather.dayCounter,
                    LC.weather.hourCounter,
                    LC.weather.minuteCounter,
                    LC.weather.UWF.YearWeather,
                    LC.weather.UWF.YearWeatherAfternoon,
                    LC.daySpeed,
                    LC.globalMoisture,
                    LC.globalCropMoisture,
                    LC.shader_snow_level,
                    fields_owned_array
                });
			}

        }
		else //if not, send our position to the master
		{
			photonView.RPC("SyncPosWithMaster", PhotonNetwork.masterClient, Camera.main.transform.position);
		}
	}

	//set info for searching rooms
	public void HostGame(string id)
	{
		hosting_game = true;
		joining_game = false;
		device_id_to_join = id;
		PhotonNetwork.ConnectUsingSettings(multiplayer_version);
	}

	//set info for joining rooms
	public void JoinGame(string id)
	{
		hosting_game = false;
		joining_game = true;
		device_id_to_join = id;
		PhotonNetwork.ConnectUsingSettings(multiplayer_version);
	}

	//multiple different callbacks
	//run a different thing if successfully connected, failed connect, failed join room
	void OnConnectedToMaster()
	{
		if (LC.playing_multiplayer == true)
		{
			Debug.Log("Connected To Master Server");
			if (hosting_game)
			{
				RoomOptions room_opts = new RoomOptions();
				room_opts.MaxPlayers = 4;
				room_opts.PlayerTtl = 15000; //15 seconds
				room_opts.EmptyRoomTtl = 0; //removes room when host leaves the game
				TypedLobby lobby_opts = new TypedLobby();
				lobby_opts.Name = device_id_to_join;
				lobby_opts.Type = LobbyType.Default;

				Debug.Log("Hosting Game...");
				LC.IC.SM_Status.text = "Hosting Game...";
				PhotonNetwork.JoinOrCreateRoom(device_id_to_join, room_opts, lobby_opts);
			}
			else if (joining_game)
			{
				Debug.Log("Joining Game...");
				LC.IC.SM_Status.text = "Joining Room...";
				PhotonNetwork.JoinRoom(device_id_to_join);
			}
		}
		else
		{
			Debug.Log("Started Offline Game");
			PhotonNetwork.CreateRoom("Offline");
		}
	}
	void OnFailedToConnectToPhoton(DisconnectCause cause)
	{
		Debug.LogError("Failed to Connect: " + cause);
		LC.IC.SM_Status.text = "Failed to Connect: " + cause;
		LC.playing_multiplayer = false;
		PhotonNetwork.offlineMode = true;
	}
	void OnPhotonJoinRoomFailed(object[] codeAndMsg)
	{
		Debug.Log(codeAndMsg[0] + "|" + codeAndMsg[1]);
		LC.IC.SM_Status.text = "Failed to Join: " + codeAndMsg[1].ToString();
		PhotonNetwork.Disconnect();
		LC.playing_multiplayer = false;
		PhotonNetwork.offlineMode = true;
	}
	void OnJoinedRoom()
	{
		//if you're not actually playing multiplayer, exit
		if (!LC.playing_multiplayer)
		{
			return;
		}
		//start loading the game
		LC.IC.SM_Status.text = "Joined, Loading Game...";
		StartCoroutine(LC.LoadGame());

		//instantiate multiplayer controlled player capsule
		PlayerCapsule = PhotonNetwork.Instantiate("PlayerCapsule", LC.Player.transform.position, Quaternion.identity, 0);
		//disable capsule and sparkle effect
		PlayerCapsule.GetComponent<MeshRenderer>().enabled = false;
		PlayerCapsule.transform.GetChild(0).gameObject.SetActive(false);
	}

	//recieved when new player connects to room
	void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
	{
		//if you're not actually playing multiplayer, exit
		if (!LC.playing_multiplayer)
		{
			return;
		}

		if (newPlayer != PhotonNetwork.player)
		{
			Debug.Log("Player Joined: " + newPlayer.name);

			//send each connecting player ALL synced information in the room (hitched implements, weather, equipment options)
			if (PhotonNetwork.isMasterClient)
			{
				//if not already in database, add to list of player locations and fields
				if (!PlayersLocations.ContainsKey(newPlayer.ID))
				{
					PlayersLocations.Add(newPlayer.ID, new Vector3(296.761f, 26f, 331.376f));
				}
				if (!PlayersLatestField.ContainsKey(newPlayer.ID))
				{
					//no field yet, so the first pass sends this player a full update
					PlayersLatestField.Add(newPlayer.ID, -1);
				}
				StartCoroutine(InitialConnectSync(newPlayer));
			}
		}
	}

	//received when player leaves room
	void OnPhotonPlayerDisconnected(PhotonPlayer player)
	{
		//remove player from player location and fields dictionaries
		if (PlayersLocations.ContainsKey(player.ID))
		{
			PlayersLocations.Remove(player.ID);
		}
		if (PlayersLatestField.ContainsKey(player.ID))
		{
			PlayersLatestField.Remove(player.ID);
		}
		Debug.Log("Player Left: " + player.name);
	}

	//received when connection fails from game loading up (played hosting_game session, failed on join)
	void OnConnectionFail(DisconnectCause cause)
	{
		Debug.LogError("Connection Failed: " + cause);
		Application.Quit();
	}

	//called when master client left room
	void OnMasterClientSwitched(PhotonPlayer newMasterClient)
	{
		Application.Quit();
	}

	//when leave room button pressed
	void OnLeftRoom()
	{
		Application.Quit();
	}

	//coroutine run on master client for new player joins to set necessary bools
	public IEnumerator InitialConnectSync(PhotonPlayer newPlayer)
	{
		//add delay before we sync all states because level doesn't actually load in for a while
		yield return new WaitForSeconds(5f);

        for (int i = 0; i < 16; i++)
		{
			fields_owned_array[i] = LC.FieldControllers[i].is_purchased;
		}

        photonView.RPC("SyncWeather", newPlayer, new object[]
        {
            LC.weather.yearCounter,
            LC.weather.monthCounter,
            LC.weather.dayCounter,
            LC.weather.hourCounter,
            LC.weather.minuteCounter,
            LC.weather.UWF.YearWeather,
            LC.weather.UWF.YearWeatherAfternoon,
            LC.daySpeed,
            LC.globalMoisture,
            LC.globalCropMoisture,
            LC.shader_snow_level,
            fields_owned_array
        });

        for (int i = 0; i < LC.Vehicles.Count; i++)
		{
			if (LC.Vehicles[i].connected_implement != null)
			{
				photonView.RPC("ConnectImplementMultiplayer", newPlayer, LC.Vehicles[i].PV.viewID, LC.Vehicles[i].connected_implement.PV.viewID);
			}
		}

		//sync equipment options
		for (int i = 0; i < LC.Vehicles.Count; i++)
		{
			photonView.RPC("SyncVehicleEO", newPlayer, LC.Vehicles[i].PV.viewID,
				LC.Vehicles[i].EO.saved_color,
				LC.Vehicles[i].EO.saved_wheels,
				LC.Vehicles[i].EO.saved_loader,
				LC.Vehicles[i].EO.saved_fuel_truck,
				LC.Vehicles[i].EO.saved_tracks);
		}
		for (int i = 0; i < LC.Implements.Count; i++)
		{
			photonView.RPC("SyncImplementEO", newPlayer, LC.Implements[i].PV.viewID,
                LC.Implements[i].EO.saved_color,
				LC.Implements[i].EO.saved_seedfert,
				LC.Implements[i].EO.saved_tracks);
		}

		//sync woods with up to day worker trees
		//get bools for woods 1
		bool[] woods_bool = new bool[LC.WoodsOneLogTreesRoot.GetChildCount()];
		for (int i = 0; i < woods_bool.Length; i++)
		{
			woods_bool[i] = LC.WoodsOneLogTreesRoot.GetChild(i).gameObject.activeSelf;
		}
		//get bools for woods 2
		bool[] woods_bool2 = new bool[LC.WoodsTwoLogTreesRoot.GetChildCount()];
		for (int i = 0; i < woods_bool2.Length; i++)
		{
			woods_bool2[i] = LC.WoodsTwoLogTreesRoot.GetChild(i).gameObject.activeSelf;
		}
		//send bools to second client
		photonView.RPC("SyncWoods", newPlayer, woods_bool, woods_bool2);

		//sync missing DLC
		photonView.RPC("MatchDLC", newPlayer, PlayerPrefs.GetInt("dlc1", 0),
			PlayerPrefs.GetInt("dlc2", 0),
			PlayerPrefs.GetInt("dlc3", 0),
			PlayerPrefs.GetInt("dlc4", 0),
			PlayerPrefs.GetInt("dlc5", 0),
			PlayerPrefs.GetInt("dlc6", 0),
			PlayerPrefs.GetInt("dlc7", 0),
			PlayerPrefs.GetInt("dlc8", 0),
			PlayerPrefs.GetInt("dlc9", 0),
			PlayerPrefs.GetInt("dlc10", 0),
			PlayerPrefs.GetInt("dlc11", 0),
			PlayerPrefs.GetInt("dlc12", 0),
			PlayerPrefs.GetInt("dlc13", 0),
			PlayerPrefs.GetInt("dlc14", 0),
			PlayerPrefs.GetInt("dlc15", 0),
			PlayerPrefs.GetInt("dlcall", 0));

		//wait for all hitch PVs to actually load in
		yield return new WaitForSeconds(1f);

		//sync second hitch implements
		for (int i = 0; i < LC.Implements.Count; i++)
		{
			//sync if exists
			if (LC.Implements[i].connected_trailer != null)
			{
				photonView.RPC("ConnectSecondImplementMultiplayer", newPlayer,
					LC.Implements[i].PV.viewID,
					LC.Implements[i].connected_trailer.PV.viewID);
			}
		}

		//wait for all hitch PVs to actually load in, then sync objects attached to trailers
		yield return new WaitForSeconds(1f);

		for (int i = 0; i < LC.Implements.Count; i++)
		{
			if (LC.Implements[i].attached_PVs.Count > 0)
			{
				LC.Implements[i].PV.RPC("SyncAttachObjectsTrailer", newPlayer, 0);
			}
		}
	}

	//sync EO options across all other clients, starts routine to wait for hitch PV to be ready first
	public IEnumerator DealershipSyncEO(bool is_vehicle, EquipmentOptions EO)
	{
		//wait until all players actually are synced
		yield return new WaitForSeconds(5f);

		if (is_vehicle)
		{
			photonView.RPC("SyncVehicleEO", PhotonTargets.Others, EO.VC.PV.viewID,
				EO.saved_color,
				EO.saved_wheels,
				EO.saved_loader,
				EO.saved_fuel_truck,
				EO.saved_tracks);
		}
		else
		{
			photonView.RPC("SyncImplementEO", PhotonTargets.Others, EO.IC.PV.viewID,
                EO.saved_color,
				EO.saved_seedfert,
				EO.saved_tracks);
		}
	}

	//function to update dictionary of player locations to validate against (compare x and z)
	[PunRPC]
	void SyncPosWithMaster(Vector3 position, PhotonMessageInfo info)
	{
		if (PlayersLocations.ContainsKey(info.sender.ID))
		{
			PlayersLocations[info.sender.ID] = new Vector3(
				Mathf.Clamp(position.x, 0f, 1023f),
				Mathf.Clamp(position.y, 0f, 200f),
				Mathf.Clamp(position.z, 0f, 1023f)
				);
		}
	}

	//update master weather and day night
	[PunRPC]
	void SyncWeather(int Year,
		int Month,
		int Day,
		int Hour,
		int Minute,
		int[] YearWeather,
		int[] YearWeatherAfternoon,
		float day_speed,
		float GlobalMoisture,
		float GlobalCropMoisture,
		float ShaderSnowLevel,
		bool[] fields_array)
	{
		LC.weather.yearCounter = Year;
		LC.weather.monthCounter = Month;
		LC.weather.dayCounter = Day;
		LC.weather.hourCounter = Hour;
		LC.weather.minuteCounter = Minute;

		LC.weather.UWF.YearWeather = YearWeather;
		LC.weather.UWF.YearWeatherAfternoon = YearWeatherAfternoon;

		LC.weather.startTimeMinute = Minute;
		LC.weather.startTimeHour = Hour;

		LC.weather.LoadTime();

        LC.daySpeed = day_speed;
        LC.globalMoisture = GlobalMoisture;
		LC.globalCropMoisture = GlobalCropMoisture;
		LC.shader_snow_level = ShaderSnowLevel;

		//test current season to change water height
		LC.ChangeSeason();

		for (int i = 0; i < 16; i++)
		{
			LC.FieldControllers[i].is_purchased = fields_array[i];
		}
	}

	//sync woods on join
	[PunRPC]
	void SyncWoods(bool[] woods_one, bool[] woods_two)
	{
		Debug.Log("Trying to sync woods init");

		//if we have the correct number of trees for woods 1
		if (woods_one.Length == LC.WoodsOneLogTreesRoot.GetChildCount())
		{
			Debug.Log("Sync woods one: " + woods_one.Length);
			//enable/disabled current woods 1 trees
			for (int i = 0; i < woods_one.Length; i++)
			{
				LC.WoodsOneLogTreesRoot.GetChild(i).gameObject.SetActive(woods_one[i]);
			}
		}

		//if we have the correct number of trees for woods 2
		if (woods_two.Length == LC.WoodsTwoLogTreesRoot.GetChildCount())
		{
			Debug.Log("Sync woods two: " + woods_two.Length);
			//enable/disabled current woods 2 trees
			for (int i = 0; i < woods_two.Length; i++)
			{
				LC.WoodsTwoLogTreesRoot.GetChild(i).gameObject.SetActive(woods_two[i]);
			}
		}
	}

	//function to run on a client if all other players (including master) need to know about connecting an implement
	//has to receive vehicle ID and implement ID (has to be instantiated already through PhotonNetwork before calling)
	//ourPV is the vehicle PV
	[PunRPC]
	void ConnectImplementMultiplayer(int vehicle_id, int implement_id)
	{
		try
		{
			//iterate over each vehicle
			int index = 0;
			for (index = 0; index < LC.Vehicles.Count; index++)
			{
				if (LC.Vehicles[index].PV.viewID == vehicle_id)
				{
					break;
				}
			}
			//if we don't have a hitch on our vehicle, we can't sync the hitch
			if (LC.Vehicles[index].hitches == null || LC.Vehicles[index].hitches.Length == 0)
			{
				return;
			}
			//iterate over each implement
			int index2 = 0;
			for (index2 = 0; index2 < LC.Implements.Count; index2++)
			{
				if (LC.Implements[index2].PV != null
					&& LC.Implements[index2].PV.viewID == implement_id)
				{
					break;
				}
			}
			//hitch the correct implement from the correct vehicle 
			LC.Vehicles[index].ConnectImplement(LC.Implements[index2], true);
		}
		catch
		{
			Debug.Log(vehicle_id);
		}
	}

	//function to run on a client if all other players (including master) need to know about disconnecting an implement
	//receives vehicle ID so we know which hitched implement to look at
	[PunRPC]
	void DisconnectImplementMultiplayer(int vehicle_id)
	{
		//iterate over each vehicle 
		int index = 0;
		for (index = 0; index < LC.Vehicles.Count; index++)
		{
			if (LC.Vehicles[index].PV.viewID == vehicle_id)
			{
				break;
			}
		}
		//unhitch the correct implement from the correct vehicle 
		LC.Vehicles[index].DisconnectImplement(true);
	}

	//connect second implements
	[PunRPC]
	void ConnectSecondImplementMultiplayer(int implement_id, int implement_id2)
	{
		try
		{
			//iterate over each implement
			int index = 0;
			for (index = 0; index < LC.Implements.Count; index++)
			{
				if (LC.Implements[index].PV.viewID == implement_id)
				{
					break;
				}
			}
			//if we don't have a hitch on first implement, we can't sync the hitch
			if (LC.Implements[index].wagon_hitch == null)
			{
				return;
			}

			//iterate over each implement
			int index2 = 0;
			for (index2 = 0; index2 < LC.Implements.Count; index2++)
			{
				if (LC.Implements[index2].PV != null
					&& LC.Implements[index2].PV.viewID == implement_id2)
				{
					break;
				}
			}

			//hitch the implement to the wagon hitch
			LC.Implements[index].nearby_trailer = LC.Implements[index2];
			LC.Implements[index].ConnectTrailer(true);
		}
		catch
		{
			Debug.Log("Failed Connecting 2nd Trailer: " + implement_id + ":" + implement_id2);
		}
	}

	//disconnect second implements
	[PunRPC]
	void DisconnectSecondImplementMultiplayer(int implement_id)
	{
		//iterate over each implement
		int index = 0;
		for (index = 0; index < LC.Implements.Count; index++)
		{
			if (LC.Implements[index].PV.viewID == implement_id)
			{
				break;
			}
		}

		//detach the implement from the wagon hitch
		LC.Implements[index].DisconnectTrailer(true);
	}

	//functions to sync equipment options across all other users
	[PunRPC]
	void SyncVehicleEO(int vehicle_id, int color, int wheels, bool loader, bool fuel_truck, bool tracks)
	{
		//iterate over each vehicle 
		for (int i = 0; i < LC.Vehicles.Count; i++)
		{
			if (LC.Vehicles[i].PV.viewID == vehicle_id)
			{
				//set all EO options
				LC.Vehicles[i].EO.saved_color = color;
				LC.Vehicles[i].EO.saved_wheels = wheels;
				LC.Vehicles[i].EO.saved_loader = loader;
				LC.Vehicles[i].EO.saved_fuel_truck = fuel_truck;
				LC.Vehicles[i].EO.saved_tracks = tracks;

				//apply EO options
				StartCoroutine(LC.Vehicles[i].EO.Initialize());

				break;
			}
		}
	}
	[PunRPC]
	void SyncImplementEO(int implement_id, int color, bool seed_fert, bool tracks)
	{
		//iterate over each implement 
		for (int i = 0; i < LC.Implements.Count; i++)
		{
			if (LC.Implements[i].PV.viewID == implement_id)
			{
				LC.Implements[i].EO.saved_color = color;
				LC.Implements[i].EO.saved_seedfert = seed_fert;
				LC.Implements[i].EO.saved_tracks = tracks;

				//set EO options
				StartCoroutine(LC.Implements[i].EO.Initialize());

				break;
			}
		}
	}

	//old function to just subtract the money
	[PunRPC]
	void ClientPurchaseFuelFertSeed(float value)
	{
		if (PhotonNetwork.isMasterClient)
		{
			LC.SubtractMoney(value);
		}
	}

	//sync DLC for clients when master isn't first member to join
	[PunRPC]
	void MatchDLC(int dlc1, int dlc2, int dlc3, int dlc4, int dlc5, int dlc6, int dlc7, int dlc8, int dlc9, int dlc10, int dlc11, int dlc12, int dlc13, int dlc14, int dlc15, int dlcall)
	{
		//exist function if entire DLC already purchased
		if (PlayerPrefs.GetInt("dlcall", 0) == 1)
		{
			return;
		}

		if (Debug.isDebugBuild)
		{
			return;
		}


		//track which packs need purchasing for multiplayer
		List<int> packs_to_purchase = new List<int>();

		//collect which packages need to be purchased
		if (dlcall == 1 || dlc1 == 1)
		{
			if (PlayerPrefs.GetInt("dlc1", 0) == 0)
			{
				packs_to_purchase.Add(1);
			}
		}
		if (dlcall == 1 || dlc2 == 1)
		{
			if (PlayerPrefs.GetInt("dlc2", 0) == 0)
			{
				packs_to_purchase.Add(2);
			}
		}
		if (dlcall == 1 || dlc3 == 1)
		{
			if (PlayerPrefs.GetInt("dlc3", 0) == 0)
			{
				packs_to_purchase.Add(3);
			}
		}
		if (dlcall == 1 || dlc4 == 1)
		{
			if (PlayerPrefs.GetInt("dlc4", 0) == 0)
			{
				packs_to_purchase.Add(4);
			}
		}
		if (dlcall == 1 || dlc5 == 1)
		{
			if (PlayerPrefs.GetInt("dlc5", 0) == 0)
			{
				packs_to_purchase.Add(5);
			}
		}
		if (dlcall == 1 || dlc6 == 1)
		{
			if (PlayerPrefs.GetInt("dlc6", 0) == 0)
			{
				packs_to_purchase.Add(6);
			}
		}
		if (dlcall == 1 || dlc7 == 1)
		{
			if (PlayerPrefs.GetInt("dlc7", 0) == 0)
			{
				packs_to_purchase.Add(7);
			}
		}
		if (dlcall == 1 || dlc8 == 1)
		{
			if (PlayerPrefs.GetInt("dlc8", 0) == 0)
			{
				packs_to_purchase.Add(8);
			}
		}
		if (dlcall == 1 || dlc9 == 1)
		{
			if (PlayerPrefs.GetInt("dlc9", 0) == 0)
			{
				packs_to_purchase.Add(9);
			}
		}
		if (dlcall == 1 || dlc10 == 1)
		{
			if (PlayerPrefs.GetInt("dlc10", 0) == 0)
			{
				packs_to_purchase.Add(10);
			}
		}
		if (dlcall == 1 || dlc11 == 1)
		{
			if (PlayerPrefs.GetInt("dlc11", 0) == 0)
			{
				packs_to_purchase.Add(11);
			}
		}
		if (dlcall == 1 || dlc12 == 1)
		{
			if (PlayerPrefs.GetInt("dlc12", 0) == 0)
			{
				packs_to_purchase.Add(12);
			}
		}
		if (dlcall == 1 || dlc13 == 1)
		{
			if (PlayerPrefs.GetInt("dlc13", 0) == 0)
			{
				packs_to_purchase.Add(13);
			}
		}
		if (dlcall == 1 || dlc14 == 1)
		{
			if (PlayerPrefs.GetInt("dlc14", 0) == 0)
			{
				packs_to_purchase.Add(14);
			}
		}
		if (dlcall == 1 || dlc15 == 1)
		{
			if (PlayerPrefs.GetInt("dlc15", 0) == 0)
			{
				packs_to_purchase.Add(15);
			}
		}

		//if we actually need to purchases packages
		if (packs_to_purchase.Count > 0)
		{
			string text = string.Empty;

			//build a pretty string to put onto multiplayer match dlc panel
			for (int i = 0; i < packs_to_purchase.Count; i++)
			{
				if (i == packs_to_purchase.Count - 1)
				{
					text = text + "Pack " + packs_to_purchase[i].ToString();
				}
				else
				{
					text = text + "Pack " + packs_to_purchase[i].ToString() + ", ";
				}
			}

			LC.IC.MultiplayerMatchDLCPanelText.text = text;
			LC.IC.MultiplayerMatchDLCPanel.SetActive(true);

			//activate loading screen to lock in player
			LC.IC.loading_image.SetActive(true);
		}
	}



	#region --Compression Helper Functions--

	//function to compress the byte array of data
	public static byte[] Compress(byte[] raw)
	{
		using (MemoryStream memory = new MemoryStream())
		{
			using (GZipStream gzip = new GZipStream(memory, CompressionMode.Compress, true))
			{
				gzip.Write(raw, 0, raw.Length);
			}
			return memory.ToArray();
		}
	}

	//function to decompress the byte array of data
	public static byte[] Decompress(byte[] gzip)
	{
		using (GZipStream stream = new GZipStream(new MemoryStream(gzip),
			CompressionMode.Decompress))
		{
			const int size = 4096;
			byte[] buffer = new byte[size];
			using (MemoryStream memory = new MemoryStream())
			{
				int count = 0;
				do
				{
					count = stream.Read(buffer, 0, size);
					if (count > 0)
					{
						memory.Write(buffer, 0, count);
					}
				}
				while (count > 0);
				return memory.ToArray();
			}
		}
	}

	#endregion

	//convert world position to field 
	public int GetFieldNumber(Vector3 position)
	{
		return 4 * Mathf.FloorToInt(Mathf.Round(position.x) / 1024f * 4f) + Mathf.FloorToInt(Mathf.Round(position.z) / 1024f * 4f);
	}

	//client asks master to spawn the log over the network,
	//logs need to be disabled immediately for clients on the field not to see 2 logs
	public IEnumerator MPSpawnLog(GameObject spawned_log, int log_type, int woods_num, int tree_index)
	{
		yield return new WaitForSeconds(2f);

		//if we're a client, not the master
		if (!PhotonNetwork.isMasterClient)
		{
			photonView.RPC("MasterSpawnLog", PhotonTargets.MasterClient, woods_num, tree_index, log_type, spawned_log.transform.position, spawned_log.transform.rotation, spawned_log.transform.localScale);
		}
		else //if we are the master client
		{
			Destroy(spawned_log);
			MasterSpawnLog(woods_num, tree_index, log_type, spawned_log.transform.position, spawned_log.transform.rotation, spawned_log.transform.localScale);
		}

		yield return new WaitForSeconds(0.3f);

		//destroy MP shadow log
		if (!PhotonNetwork.isMasterClient)
		{
			if (spawned_log != null)
			{
				Destroy(spawned_log);
			}
		}
	}

	//master client spawns logs as network object
	//and disables the tree on all clients
	[PunRPC]
	void MasterSpawnLog(int woods_num, int tree_index, int log_type, Vector3 pos, Quaternion rot, Vector3 scale)
	{
		GameObject spawned_log;
		//spawn log over network
		if (log_type == 0)
		{
			spawned_log = PhotonNetwork.Instantiate("FUSA_Small_Log", pos, rot, 0);
			//add to list
			LC.SmallLogs.Add(spawned_log.transform);

		}
		else if (log_type == 1)
		{
			spawned_log = PhotonNetwork.Instantiate("FUSA_Medium_Log", pos, rot, 0);
			//add to list
			LC.MediumLogs.Add(spawned_log.transform);
		}
		else
		{
			spawned_log = PhotonNetwork.Instantiate("FUSA_Large_Log", pos, rot, 0);
			//add to list
			LC.LargeLogs.Add(spawned_log.transform);
		}
		//set size of new log same as the old one
		spawned_log.transform.localScale = scale;

		//disable tree for all clients
		photonView.RPC("SyncWoodsTree", PhotonTargets.Others, woods_num, tree_index);
		//also disable here on master client
		SyncWoodsTree(woods_num, tree_index);
	}

	//sync woods tree disable to other clients
	[PunRPC]
	void SyncWoodsTree(int woods_num, int tree_index)
	{
		if (woods_num == 1 && tree_index < LC.WoodsOneLogTreesRoot.GetChildCount())
		{
			LC.WoodsOneLogTreesRoot.GetChild(tree_index).gameObject.SetActive(false);
		}
		if (woods_num == 2 && tree_index < LC.WoodsTwoLogTreesRoot.GetChildCount())
		{
			LC.WoodsTwoLogTreesRoot.GetChild(tree_index).gameObject.SetActive(false);
		}
	}
}
