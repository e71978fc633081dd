// Stand-in for the vehicle physics plug-in (VehicleParent, Wheel): the body, its wheels and their
// switches; it drives nothing.
using UnityEngine;

public class VehicleParent : MonoBehaviour
{
    public LevelController LC;
    public Wheel[] wheels = new Wheel[0];
    public Rigidbody rb;
    public Transform norm;
    public float ebrake;
    bool wheels_enabled = true;
    public float velMag => rb.velocity.magnitude;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
        norm = new GameObject(name + " Norm").transform;
        norm.parent = transform;
    }

    public void SetEbrake(float value) { ebrake = value; }

    // True when the wheels were off and are turned on now.
    public bool EnableWheels()
    {
        if (wheels_enabled) return false;
        wheels_enabled = true;
        foreach (Wheel w in wheels) w.gameObject.SetActive(true);
        return true;
    }

    public void DisableWheels()
    {
        wheels_enabled = false;
        foreach (Wheel w in wheels) w.gameObject.SetActive(false);
    }

    // No physics runs here, so the wheels are already where the body is.
    public void WheelsTeleport() { }
}

public class Wheel : MonoBehaviour { }
