using UnityEngine;

public class WheelRotationMatching : MonoBehaviour {
}
