/*
 * Fills a manure implement's storage from a bucket that dumps while touching this trigger, until
 * storage reaches max_storage.
 */
using UnityEngine;

public class ManureTrigger : MonoBehaviour {
    public ImplementController IC;

    void Start() {
    }

    void Update() {
    }

    void OnTriggerStay(Collider other) {
        if (IC.storage >= IC.max_storage) {
            // full
            return;
        }
        BucketController BC = other.transform.root.GetComponent<BucketController>();
        if (BC != null) {
            if (BC.dumping) {
                // The rate term is zero only at bucket_angle 120; any other angle moves 1 unit per
                // physics step after rounding up, e.g. 145 gives 0.25 × deltaTime.
                IC.storage += Mathf.CeilToInt(Time.deltaTime * Mathf.Pow(1f - ((170f - BC.bucket_angle) / 50f), 2f));
                BC.bucket_fill = Mathf.Clamp(BC.bucket_fill - Mathf.CeilToInt(Time.deltaTime * Mathf.Pow(1f - ((170f - BC.bucket_angle) / 50f), 2f)), 0f, BC.bucket_size);
            }
        }
    }
}
