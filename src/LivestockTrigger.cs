/*
 * Links a site-side livestock trigger with a trailer-side one: while a trailer trigger overlaps a
 * site trigger, the first linked controller (dairy, hog barn, feed lot, barn, then yard) gets its
 * load prompt flag set and its TC pointed at the trailer root's TrailerController. Trailer-side
 * triggers only serve as the thing being detected.
 */
using UnityEngine;

public class LivestockTrigger : MonoBehaviour {
    public bool is_trailer;
    public DairyFarmController DFC;
    public HogBarnController HBC;
    public FeedLotController FLC;
    public BarnController BC;
    public LivestockYardController LYC;
    public int barn_number;

    void Start() {
        gameObject.layer = LayerMask.NameToLayer("LoadingTriggers");
    }

    void Update() {
    }

    void OnTriggerStay(Collider other) {
        // Colliders whose object name contains Gate are skipped, so gate objects never raise a
        // load prompt.
        if (other.gameObject.name.Contains("Gate")) {
            return;
        }
        if (!is_trailer) {
            LivestockTrigger LT = other.gameObject.GetComponent<LivestockTrigger>();
            if (LT != null) {
                if (DFC != null) {
                    DFC.show_load_trigger = true;
                    // Flags are raised on every physics step of contact, since controllers such as
                    // LivestockYardController clear them at the end of each frame.
                    DFC.TC = LT.transform.root.gameObject.GetComponent<TrailerController>();
                } else if (HBC != null) {
                    // barn_number picks which load point's flag to raise; a number with no
                    // matching flag still assigns TC.
                    if (barn_number == 0) {
                        HBC.show_load_trigger0 = true;
                    } else if (barn_number == 1) {
                        HBC.show_load_trigger1 = true;
                    }
                    HBC.TC = LT.transform.root.gameObject.GetComponent<TrailerController>();
                } else if (FLC != null) {
                    if (barn_number == 0) {
                        FLC.show_load_trigger0 = true;
                    } else if (barn_number == 1) {
                        FLC.show_load_trigger1 = true;
                    }
                    FLC.TC = LT.transform.root.gameObject.GetComponent<TrailerController>();
                } else if (BC != null) {
                    if (barn_number == 0) {
                        BC.show_load_trigger0 = true;
                    } else if (barn_number == 1) {
                        BC.show_load_trigger1 = true;
                    } else if (barn_number == 2) {
                        BC.show_load_trigger2 = true;
                    }
                    BC.TC = LT.transform.root.gameObject.GetComponent<TrailerController>();
                } else if (LYC != null) {
                    LYC.show_load_trigger = true;
                    LYC.TC = LT.transform.root.gameObject.GetComponent<TrailerController>();
                }
            }
        }
    }
}
