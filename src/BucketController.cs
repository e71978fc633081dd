using UnityEngine;

/// <summary>
/// The loader bucket of the vehicle it sits on (the root object): its angle follows the loader,
/// and it dumps while tipped past 120 with a load; ManureTrigger fills from it.
/// </summary>
public class BucketController : MonoBehaviour {
    public bool dumping;
    public float bucket_angle;
    public float bucket_fill;
    public float bucket_size;
    VehicleController VC;

    void Start() {
        VC = gameObject.GetComponent<VehicleController>();
    }

    void Update() {
        bucket_angle = VC.LoaderControls.bucket_angle;
        dumping = bucket_angle > 120f && bucket_fill > 0f;
    }
}
