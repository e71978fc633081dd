using UnityEngine;

/// <summary>
/// The grain platform's stores and moistures, and the load buttons it offers a vehicle beside it.
/// </summary>
public class GrainPlatform : MonoBehaviour {
    public float storage_corn, storage_soybeans, storage_wheat, storage_barley;
    public float moisture_corn, moisture_soybeans, moisture_wheat, moisture_barley;
    public bool show_load_corn, show_load_wheat, show_load_soybeans, show_load_barley, show_load_feed;
}
