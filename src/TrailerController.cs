using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The livestock load of a trailer implement.
/// </summary>
public class TrailerController : MonoBehaviour {
    public List<Animal> animals = new List<Animal>();

    // The trailer is towed by whatever tows its implement.
    public VehicleController connected_vehicle {
        get { return GetComponent<ImplementController>().connected_vehicle; }
    }
}
