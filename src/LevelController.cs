using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Utility;

/// <summary>
/// The level's hub, on the object tagged "LevelController": its controllers, the equipment and
/// objects in play, the money, and what is within reach of the player (on foot) or the driven
/// vehicle.
/// </summary>
public class LevelController : MonoBehaviour {
    public InterfaceController IC;
    public MultiplayerController MC;
    public WeatherSystem weather;
    public GameObject Player;
    public SmoothFollow ExternalCamera;
    // Index 4 * column(x) + row(z), one per 256 by 256 square.
    public FieldController[] FieldControllers = new FieldController[16];
    public DairyFarmController DFC;
    public HogBarnController HBC;
    public FeedLotController FLC;
    public BarnController BC;
    public LivestockYardController LYC;
    public GrainPlatform grain_platform;
    public DealershipController DLC;
    public Transform CropDusterPlane;
    public Transform WoodsOneLogTreesRoot, WoodsTwoLogTreesRoot;
    public Transform hydrant_point, fuel_point, fertilizer_point;
    public Transform water;
    public float water_height_summer, water_height_winter;
    public float reach = 3f;

    public bool playing_multiplayer, loading_game, is_driving;
    public VehicleController current_vehicle, nearby_vehicle;
    public List<VehicleController> Vehicles = new List<VehicleController>();
    public List<ImplementController> Implements = new List<ImplementController>();
    public List<Transform> SmallLogs = new List<Transform>(), MediumLogs = new List<Transform>(), LargeLogs = new List<Transform>();
    public List<Transform> RoundBalesHay = new List<Transform>(), SquareBalesHay = new List<Transform>(), RoundBalesStraw = new List<Transform>(), SquareBalesStraw = new List<Transform>();
    public float PlayerMoney, daySpeed, globalMoisture, globalCropMoisture, shader_snow_level;
    public bool near_tree, show_hydrants, show_fuel, show_fill_fertilizer, show_connect_rope, show_disconnect_rope;
    public bool cloud_loaded, UnlockedHunting, next_to_stand, next_to_deer, in_deer_stand, show_fill_planter;

    void Start() {
        // Hosted games are named by this device's code, made once like the animal ids.
        if (PlayerPrefs.GetString("device_id").Length == 0) {
            PlayerPrefs.SetString("device_id", System.Guid.NewGuid().ToString("N").Substring(0, 4).ToUpper());
            PlayerPrefs.Save();
        }
    }

    void Update() {
        Vector3 from = is_driving ? current_vehicle.transform.position : Player.transform.position;
        nearby_vehicle = null;
        if (!is_driving) {
            foreach (VehicleController V in Vehicles) {
                if (Vector3.Distance(from, V.transform.position) < reach && (nearby_vehicle == null || Vector3.Distance(from, V.transform.position) < Vector3.Distance(from, nearby_vehicle.transform.position))) {
                    nearby_vehicle = V;
                }
            }
        }
        near_tree = !is_driving && NearestTree(from) != null;
        show_hydrants = !is_driving && hydrant_point != null && Vector3.Distance(from, hydrant_point.position) < reach;
        show_fuel = is_driving && fuel_point != null && Vector3.Distance(from, fuel_point.position) < reach;
        show_fill_fertilizer = is_driving && fertilizer_point != null && Vector3.Distance(from, fertilizer_point.position) < reach;
        show_disconnect_rope = nearby_vehicle != null && nearby_vehicle.is_towed;
        show_connect_rope = nearby_vehicle != null && !nearby_vehicle.is_towed && VehicleBeside(nearby_vehicle) != null;
    }

    // The other vehicle within reach of this one.
    public VehicleController VehicleBeside(VehicleController vehicle) {
        foreach (VehicleController V in Vehicles) {
            if (V != vehicle && Vector3.Distance(V.transform.position, vehicle.transform.position) < reach) {
                return V;
            }
        }
        return null;
    }

    // A standing tree of either woods within reach.
    public Transform NearestTree(Vector3 from) {
        foreach (Transform root in new[] { WoodsOneLogTreesRoot, WoodsTwoLogTreesRoot }) {
            foreach (Transform tree in root) {
                if (tree.gameObject.activeSelf && Vector3.Distance(from, tree.position) < reach) {
                    return tree;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The master (offline included) registers the level's vehicles and implements; a client
    /// registers the vehicles, its implements come through ImplementController.OnPhotonInstantiate.
    /// </summary>
    public IEnumerator LoadGame() {
        IC.loading_image.SetActive(true);
        yield return null;
        Vehicles.AddRange(FindObjectsOfType<VehicleController>());
        if (PhotonNetwork.isMasterClient) {
            Implements.AddRange(FindObjectsOfType<ImplementController>());
        }
        ChangeSeason();
        IC.StartMenu.SetActive(false);
        IC.loading_image.SetActive(false);
        loading_game = false;
    }

    public void AddMoney(float value) {
        PlayerMoney += value;
    }

    // Returns false and takes nothing when the money is short.
    public bool SubtractMoney(float value) {
        if (PlayerMoney < value) {
            IC.ShowMessage("money", "Not enough money!");
            return false;
        }
        PlayerMoney -= value;
        return true;
    }

    // The water sits at its winter height from month 10, when the HUD shows snow.
    public void ChangeSeason() {
        if (water != null) {
            float height = weather.monthCounter >= 10 ? water_height_winter : water_height_summer;
            water.position = new Vector3(water.position.x, height, water.position.z);
        }
    }
}
