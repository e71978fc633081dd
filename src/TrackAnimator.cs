using UnityEngine;

public class TrackAnimator : MonoBehaviour {
}
