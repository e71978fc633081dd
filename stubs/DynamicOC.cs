// Stand-in for the occlusion culling plug-in: whether the object is being drawn.
using UnityEngine;

public class DynamicOC : MonoBehaviour
{
    public bool currently_showing = true;
}
