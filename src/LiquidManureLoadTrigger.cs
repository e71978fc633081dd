/*
 * Moves liquid manure between triggers of this type, ten units per physics step of contact: a pump
 * drains its linked hog barn or feed lot, a tanker drains its own implement, and the other
 * trigger's ReceiveManure credits its implement. The source is debited only when the receiver
 * accepts, and each accepted transfer restarts the giver's spray effect.
 */
using UnityEngine;

public class LiquidManureLoadTrigger : MonoBehaviour {
    public HogBarnController HBC;
    public FeedLotController FLC;
    public ImplementController IC;
    public bool is_pump;
    public bool is_manure_tanker;
    public ParticleSystem PS;
    /// <summary>
    /// Seconds left on the spray effect; every transfer resets it to 1, so the effect stops about a
    /// second after the last one.
    /// </summary>
    float PS_timer;    

    void Start() {
        gameObject.layer = LayerMask.NameToLayer("LoadingTriggers");
    }

    void Update() {
        if (is_pump || is_manure_tanker) {
            PS_timer -= Time.deltaTime;
            if (PS_timer > 0f) {
                PS.Play();
                // The blend weight is 1 - PS_timer, so e.g. at PS_timer 0.5 the rate moves halfway
                // toward 100 each frame.
                PS.emissionRate = Mathf.Lerp(PS.emissionRate, 100f, Mathf.Clamp01(1f - PS_timer));
            } else {
                PS.Stop();
                PS.emissionRate = 0f;
            }
        }
    }

    void OnTriggerStay(Collider other) {
        // A pump only works while a vehicle is connected to its implement; the hog barn is drained
        // first, the feed lot only when no hog barn is set; each needs a full 10 to give.
        if (is_pump && IC.connected_vehicle != null) {
            LiquidManureLoadTrigger LMLT = other.gameObject.GetComponent<LiquidManureLoadTrigger>();
            if (LMLT) {
                if (HBC != null && HBC.manure_level >= 10) {
                    if (LMLT.ReceiveManure()) {
                        HBC.manure_level -= 10;
                        PS_timer = 1f;
                    }
                } else if (FLC != null && FLC.manure_level >= 10f) {
                    if (LMLT.ReceiveManure()) {
                        FLC.manure_level -= 10f;
                        PS_timer = 1f;
                    }
                }
            }
        }
        // A tanker gives from its own implement's storage and needs at least 10 stored.
        if (is_manure_tanker) {
            LiquidManureLoadTrigger LMLT = other.gameObject.GetComponent<LiquidManureLoadTrigger>();
            if (LMLT) {
                if (IC != null && IC.storage >= 10) {
                    if (LMLT.ReceiveManure()) {
                        IC.storage -= 10;
                        PS_timer = 1f;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Accepts a load while storage is below max_storage; returning false leaves the sender's level
    /// untouched.
    /// </summary>
    public bool ReceiveManure() {
        if (IC != null && IC.storage < IC.max_storage) {
            IC.storage += 10;
            return true;
        }
        return false;
    }   

}
