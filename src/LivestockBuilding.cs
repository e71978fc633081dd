using System.Collections;
using UnityEngine;

/// <summary>
/// A barn or lot whose gates raise load prompts through LivestockTrigger. As in
/// LivestockYardController, the prompts and TC clear at the end of every frame, so they drop the
/// frame after the trailer leaves.
/// </summary>
public abstract class LivestockBuilding : MonoBehaviour {
    public TrailerController TC;

    void LateUpdate() {
        StartCoroutine(ResetButtons());
    }

    IEnumerator ResetButtons() {
        yield return new WaitForEndOfFrame();
        ClearPrompts();
        TC = null;
    }

    protected abstract void ClearPrompts();
}
