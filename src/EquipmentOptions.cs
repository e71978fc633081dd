using System.Collections;
using UnityEngine;

/// <summary>
/// The options chosen for one vehicle or implement at the dealership; Initialize applies them to
/// its parts.
/// </summary>
public class EquipmentOptions : MonoBehaviour {
    public VehicleController VC;
    public ImplementController IC;
    public int saved_color;
    public int saved_wheels;
    public bool saved_loader, saved_fuel_truck, saved_tracks, saved_seedfert;
    public Color[] palette = { Color.white, Color.red, Color.green, new Color(0f, 0f, 1f), new Color(1f, 1f, 0f) };
    public Renderer body;
    public GameObject[] wheel_sets = new GameObject[0];
    public GameObject fuel_tank, tracks;

    void Awake() {
        VC = gameObject.GetComponent<VehicleController>();
        IC = gameObject.GetComponent<ImplementController>();
    }

    public IEnumerator Initialize() {
        // Waits a frame so that equipment spawned this frame has started.
        yield return null;
        if (body != null) {
            body.material.color = palette[saved_color % palette.Length];
        }
        for (int i = 0; i < wheel_sets.Length; i++) {
            wheel_sets[i].SetActive(i == saved_wheels);
        }
        if (VC != null) {
            VC.loader_attached = saved_loader;
            if (VC.LoaderControls != null) {
                VC.LoaderControls.gameObject.SetActive(saved_loader);
            }
        }
        if (fuel_tank != null) {
            fuel_tank.SetActive(saved_fuel_truck);
        }
        if (tracks != null) {
            tracks.SetActive(saved_tracks);
        }
        if (IC != null) {
            IC.is_seedfert = saved_seedfert;
        }
    }
}
