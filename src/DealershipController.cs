using UnityEngine;

/// <summary>
/// Offers the dealership panel while the player is on foot beside the dealership.
/// </summary>
public class DealershipController : MonoBehaviour {
    public bool showDealershipButton;
    LevelController LC;

    void Start() {
        LC = GameObject.FindGameObjectWithTag("LevelController").GetComponent<LevelController>();
    }

    void Update() {
        showDealershipButton = !LC.is_driving && Vector3.Distance(LC.Player.transform.position, transform.position) < LC.reach;
    }
}
