// Stand-in for the game server and its client library (Photon), all in this process: rooms,
// players, network views, ownership and RPCs. Callbacks arrive at the start of the next frame.
// RPCs addressed to this player run here; every call addressed to others is kept in
// PhotonNetwork.sent. The host's part can host a room on another device, let players join or
// leave, and deliver an RPC from another player (PhotonView.Receive).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace ExitGames.Client.Photon { }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }
public enum DisconnectCause { DisconnectByServerUserLimit, ExceptionOnConnect, DisconnectByServerTimeout, Exception, InternalReceiveException }
public enum LobbyType { Default, SqlLobby, AsyncRandomLobby }

public class TypedLobby
{
    public string Name;
    public LobbyType Type;
}

public class RoomOptions
{
    public byte MaxPlayers;
    public int PlayerTtl;
    public int EmptyRoomTtl;
}

public class Room
{
    public string name;
    public RoomOptions options;
    public PhotonPlayer master;
    public readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
}

public class PhotonPlayer
{
    static int last_id;
    public readonly int ID = ++last_id;
    public string name;
    public PhotonPlayer(string name) { this.name = name; }
    public static PhotonPlayer Find(int id) => PhotonNetwork.room?.players.FirstOrDefault(p => p.ID == id);
}

public struct PhotonMessageInfo
{
    public PhotonPlayer sender;
}

// One RPC sent to other players: the view, the method, the target (PhotonTargets or PhotonPlayer)
// and the arguments.
public class SentRPC
{
    public PhotonView view;
    public string method;
    public object target;
    public object[] args;
}

public static class PhotonNetwork
{
    static bool offline;
    static readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();
    public static readonly List<SentRPC> sent = new List<SentRPC>();
    public static PhotonPlayer player { get; private set; } = new PhotonPlayer("");
    public static Room room { get; private set; }
    public static bool connected { get; private set; }
    public static bool autoJoinLobby;
    public static bool UsePrefabCache;
    public static string playerName { get => player.name; set => player.name = value; }
    public static bool connectedAndReady => connected;
    public static bool inRoom => room != null;
    public static PhotonPlayer masterClient => room?.master ?? player;
    public static bool isMasterClient => masterClient == player;
    public static PhotonPlayer[] otherPlayers => room == null ? new PhotonPlayer[0] : room.players.Where(p => p != player).ToArray();
    public static double time => Time.time;

    public static bool offlineMode
    {
        get => offline;
        set
        {
            if (value == offline) return;
            room = null;
            connected = false;
            offline = value;
            if (value)
            {
                connected = true;
                Engine.Post(() => Engine.Broadcast("OnConnectedToMaster"));
            }
        }
    }

    public static void Reset()
    {
        offline = false;
        connected = false;
        room = null;
        rooms.Clear();
        sent.Clear();
        player = new PhotonPlayer("");
    }

    // Refused while already connected.
    public static bool ConnectUsingSettings(string game_version)
    {
        if (connected) return false;
        connected = true;
        Engine.Post(() => Engine.Broadcast("OnConnectedToMaster"));
        return true;
    }

    public static void Disconnect()
    {
        if (room != null)
        {
            room.players.Remove(player);
            if (room.master == player) rooms.Remove(room.name);
            room = null;
            Engine.Post(() => Engine.Broadcast("OnLeftRoom"));
        }
        connected = false;
    }

    public static bool CreateRoom(string room_name) => JoinOrCreateRoom(room_name, new RoomOptions(), null);

    // Refused while in a room, so a player is in a room at most once.
    public static bool JoinOrCreateRoom(string room_name, RoomOptions options, TypedLobby lobby)
    {
        if (room != null) return false;
        if (offline || !rooms.TryGetValue(room_name, out Room found))
        {
            found = new Room { name = room_name, options = options, master = player };
            if (!offline) rooms[room_name] = found;
        }
        room = found;
        room.players.Add(player);
        Engine.Post(() => Engine.Broadcast("OnJoinedRoom"));
        return true;
    }

    public static bool JoinRoom(string room_name)
    {
        if (room != null) return false;
        bool exists = rooms.TryGetValue(room_name, out Room found);
        if (!exists || Full(found))
        {
            object[] failure = exists ? new object[] { (short)32765, "Game full" } : new object[] { (short)32758, "Game does not exist" };
            Engine.Post(() => Engine.Broadcast("OnPhotonJoinRoomFailed", new object[] { failure }));
            return false;
        }
        room = found;
        room.players.Add(player);
        Engine.Post(() => Engine.Broadcast("OnJoinedRoom"));
        return true;
    }

    // A room whose MaxPlayers is 0 has no limit.
    static bool Full(Room r) => r.options.MaxPlayers > 0 && r.players.Count >= r.options.MaxPlayers;

    // The object comes with a box collider, as its prefab's body would.
    public static GameObject Instantiate(string prefab_name, Vector3 position, Quaternion rotation, byte group)
    {
        GameObject go = new GameObject(prefab_name);
        go.transform.position = position;
        go.transform.rotation = rotation;
        go.AddComponent<PhotonView>().TransferOwnership(player);
        go.AddComponent<MeshRenderer>();
        go.AddComponent<BoxCollider>();
        new GameObject(prefab_name + " Effect").transform.parent = go.transform;
        go.SendMessage("OnPhotonInstantiate", new PhotonMessageInfo { sender = player });
        return go;
    }

    // The server's side, for the host's part: a room that another device hosts, and players who
    // join or leave the room this player is in.
    public static Room HostElsewhere(string room_name, string host_name)
    {
        PhotonPlayer host = new PhotonPlayer(host_name);
        Room hosted = new Room { name = room_name, options = new RoomOptions { MaxPlayers = 4 }, master = host };
        hosted.players.Add(host);
        rooms[room_name] = hosted;
        return hosted;
    }

    // Null, with no callback, when the room is full.
    public static PhotonPlayer PlayerJoins(string player_name)
    {
        if (Full(room)) return null;
        PhotonPlayer joined = new PhotonPlayer(player_name);
        room.players.Add(joined);
        Engine.Post(() => Engine.Broadcast("OnPhotonPlayerConnected", joined));
        return joined;
    }

    public static void PlayerLeaves(PhotonPlayer left)
    {
        room.players.Remove(left);
        Engine.Post(() => Engine.Broadcast("OnPhotonPlayerDisconnected", left));
    }
}

public class PhotonView : MonoBehaviour
{
    static int last_view_id;
    public int viewID = ++last_view_id;
    PhotonPlayer owner_player;
    public bool teleport_only;
    public PhotonPlayer owner => owner_player ?? PhotonNetwork.masterClient;
    public bool isMine => owner == PhotonNetwork.player;

    public void TransferOwnership(PhotonPlayer new_owner) { owner_player = new_owner; }

    public void RPC(string method_name, PhotonTargets target, params object[] parameters)
    {
        bool to_me = target == PhotonTargets.MasterClient ? PhotonNetwork.isMasterClient : target != PhotonTargets.Others && target != PhotonTargets.OthersBuffered;
        if (target != PhotonTargets.MasterClient || !to_me) PhotonNetwork.sent.Add(new SentRPC { view = this, method = method_name, target = target, args = parameters });
        if (to_me) Receive(PhotonNetwork.player, method_name, parameters);
    }

    public void RPC(string method_name, PhotonPlayer target, params object[] parameters)
    {
        if (target == PhotonNetwork.player) Receive(target, method_name, parameters);
        else PhotonNetwork.sent.Add(new SentRPC { view = this, method = method_name, target = target, args = parameters });
    }

    // Runs the [PunRPC] method of that name on this view's object, as sent by sender.
    public void Receive(PhotonPlayer sender, string method_name, params object[] parameters)
    {
        foreach (MonoBehaviour b in gameObject.components.OfType<MonoBehaviour>().ToArray())
        {
            MethodInfo m = Engine.Find(b.GetType(), method_name);
            if (m == null || m.GetCustomAttribute<PunRPC>() == null) continue;
            ParameterInfo[] p = m.GetParameters();
            object[] args = p.Length > 0 && p[p.Length - 1].ParameterType == typeof(PhotonMessageInfo)
                ? parameters.Append(new PhotonMessageInfo { sender = sender }).ToArray() : parameters;
            try
            {
                m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }
}
