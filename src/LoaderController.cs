/*
 * Drives a front loader's arms and bucket through the springs of two hinge joints, from the
 * driver's input or, on other clients, from angles the owner sends every 0.25 seconds. Each frame
 * the angles are clamped to the joint limits and written back as spring targets, and a z-bar is
 * tilted to follow the bucket.
 */
using UnityEngine;

public class LoaderController : MonoBehaviour {
    VehicleController VC;
    PhotonView PV;
    public Transform attachment_point;
    public Transform z_bar;
    public HingeJoint loader_arms_joint;
    public HingeJoint bucket_attacher_joint;
    public JointSpring loader_arms_joint_spring;
    public JointSpring bucket_attacher_joint_spring;
    public float loader_scale = 1f;
    public float loader_angle;
    public float bucket_angle;
    public float loader_angle_mp;
    public float bucket_angle_mp;
    public float loader_speed;
    public float bucket_speed;
	public float z_bar_max_angle;
	public float z_bar_max_angle_bucket;
    public float loader_angle_move_snow;
    public float bucket_angle_fill_snow;
    public float bucket_angle_dump_snow;
    public ImplementController connected_implement;
    public Renderer loader_mesh;
    public Material mat;
    float mpSyncImplementDataTimer;

    void Start() {
        VC = this.transform.root.GetComponent<VehicleController>();
        PV = this.gameObject.GetComponent<PhotonView>();
        // JointSpring is a struct, so these are copies; changes reach the joints only when
        // assigned back, as Update does.
        loader_arms_joint_spring = loader_arms_joint.spring;
        bucket_attacher_joint_spring = bucket_attacher_joint.spring;
        if (loader_mesh) {
            mat = loader_mesh.material;
        }
    }

    void Update() {
        if (VC != null && VC.LC.playing_multiplayer && PV != null && PV.isMine) {
            // The owner's timer runs unless it is the master client with nobody driving; past 0.25
            // seconds it sends both angles to the other clients and restarts.
            if (!PhotonNetwork.isMasterClient || (PhotonNetwork.isMasterClient && VC.is_driving)) {
                mpSyncImplementDataTimer += Time.deltaTime;
            }
            if (mpSyncImplementDataTimer > 0.25f) {
                mpSyncImplementDataTimer = 0f;
                PV.RPC("SyncLoaderPosition", PhotonTargets.Others, loader_angle, bucket_angle);
            }
        }
        if (VC == null) {
            return;
        }
        // In single player an undriven loader stops here; in multiplayer it keeps running so
        // remote copies follow synced angles.
        if (!VC.LC.playing_multiplayer && !VC.is_driving) {
            return;
        }
        // snow level
        if (mat != null) {
            mat.SetFloat("_DirtCutoff", VC.dirt_level);
        }
        // loader joint angle control
        if (VC.LC.playing_multiplayer && !PV.isMine) {
            // MP
            loader_angle = Mathf.MoveTowards(loader_angle, loader_angle_mp, loader_speed * Time.deltaTime);
            // Remote copies ease toward the last synced angles at the input speeds, smoothing the
            // 0.25 second updates.
            bucket_angle = Mathf.MoveTowards(bucket_angle, bucket_angle_mp, bucket_speed * Time.deltaTime);
        }
        loader_angle = Mathf.Clamp(loader_angle, loader_arms_joint.limits.min, loader_arms_joint.limits.max);
        // Spring targets are reassigned only when changed; bucket input made later in the frame is
        // clamped here on the next frame.
        if (loader_arms_joint_spring.targetPosition != loader_angle) {
            loader_arms_joint_spring.targetPosition = loader_angle;
            loader_arms_joint.spring = loader_arms_joint_spring;
        }
        if (bucket_attacher_joint_spring.targetPosition != bucket_angle) {
            bucket_angle = Mathf.Clamp(bucket_angle, bucket_attacher_joint.limits.min, bucket_attacher_joint.limits.max);
            bucket_attacher_joint_spring.targetPosition = bucket_angle;
            bucket_attacher_joint.spring = bucket_attacher_joint_spring;
        }
        if (!VC.LC.playing_multiplayer || (VC.LC.playing_multiplayer && VC.is_driving && PV.isMine)) {
            // With a gamepad the left bumper must be held to move the loader; returning here also
            // skips the z-bar update this frame.
            if (VC.LC.IC.using_controller && !InControl.InputManager.ActiveDevice.LeftBumper.IsPressed) {
                return;
            }
            // SP
            if (Mathf.Abs(UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Loader_Y")) > 0.05f) {
                loader_angle += UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Loader_Y") * loader_speed * Time.deltaTime;
            }
            if (Mathf.Abs(UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Loader_X")) > 0.05f) {
                bucket_angle += UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Loader_X") * bucket_speed * Time.deltaTime;
            }
        }
		// z-bar angle
		if (z_bar != null) {
			// The z-bar tilts in proportion to the bucket angle's size: e.g. z_bar_max_angle 30,
			// z_bar_max_angle_bucket 60 and bucket -30 give 15 degrees.
			z_bar.localRotation = Quaternion.Euler(z_bar_max_angle * Mathf.Abs(bucket_angle / z_bar_max_angle_bucket), 0f, 0f);
		}
    }

    /// <summary>
    /// Only stores targets; Update eases toward them.
    /// </summary>
    [PunRPC] void SyncLoaderPosition(float l_angle, float b_angle) {
        loader_angle_mp = l_angle;
        bucket_angle_mp = b_angle;
    }
}
