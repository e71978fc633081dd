using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A drivable vehicle: its hitches (rear, then front), what hangs on them, its tank and its
/// storage. Implements are joined to a hitch the way ImplementController joins a second trailer.
/// </summary>
public class VehicleController : MonoBehaviour {
    public LevelController LC;
    public PhotonView PV;
    public EquipmentOptions EO;
    public VehicleParent VP;
    public LoaderController LoaderControls;
    public Transform[] hitches = new Transform[0];
    public ImplementController connected_implement, fh_connected_implement, nearby_implement;
    public bool is_driving, loader_attached, hired_worker, is_towed, is_attached_trailer, is_mp_driven;
    public bool high_range;
    public bool show_fold, show_raise, show_activate, show_trailer_attach, show_auger_fold, show_hire_worker;
    public float fuel_level, max_fuel_level;
    public float moisture_level, dirt_level;
    public int storage, max_storage;
    public FieldController.CropType crop_type;
    List<ConfigurableJoint> hitch_joints = new List<ConfigurableJoint>();

    void Awake() {
        LC = GameObject.FindGameObjectWithTag("LevelController").GetComponent<LevelController>();
        PV = gameObject.GetComponent<PhotonView>();
        EO = gameObject.GetComponent<EquipmentOptions>();
        VP = gameObject.GetComponent<VehicleParent>();
        if (VP) {
            VP.LC = LC;
        }
    }

    void Update() {
        // The first unhitched implement within 0.9 of a free hitch, the rule ImplementController
        // uses for a second trailer.
        nearby_implement = null;
        foreach (ImplementController C in LC.Implements) {
            Transform hitch = HitchFor(C);
            if (nearby_implement == null && C.connected_vehicle == null && hitch != null && Vector3.Distance(hitch.position, C.hitch.position) < 0.9f) {
                nearby_implement = C;
            }
        }
        // Another vehicle beside the driven one, the condition ButtonAttachTrailer uses.
        show_trailer_attach = is_driving && (is_attached_trailer || LC.VehicleBeside(this) != null);
    }

    // The loader's attachment point takes loader implements; otherwise the nearest hitch. Only a
    // hitch whose place (rear, front, loader) is free; null when there is none.
    Transform HitchFor(ImplementController implement) {
        if (loader_attached && LoaderControls != null && implement.hitch_type == ImplementController.HitchType.tractor_loader) {
            return LoaderControls.connected_implement == null ? LoaderControls.attachment_point : null;
        }
        Transform nearest = hitches.Length == 0 && connected_implement == null ? transform : null;
        for (int i = 0; i < hitches.Length; i++) {
            bool free = (i == 1 ? fh_connected_implement : connected_implement) == null;
            if (free && (nearest == null || Vector3.Distance(hitches[i].position, implement.hitch.position) < Vector3.Distance(nearest.position, implement.hitch.position))) {
                nearest = hitches[i];
            }
        }
        return nearest;
    }

    // Whether a player in a multiplayer game drives this vehicle, told to every copy.
    [PunRPC]
    void SyncMPDriven(bool driven) {
        is_mp_driven = driven;
    }

    public void ConnectImplement(ImplementController implement, bool mp_sync) {
        Transform hitch = HitchFor(implement);
        if (hitch == null) {
            return;
        }
        if (LC.playing_multiplayer && mp_sync == false) {
            implement.PV.TransferOwnership(PhotonNetwork.player);
            LC.MC.photonView.RPC("ConnectImplementMultiplayer", PhotonTargets.Others, PV.viewID, implement.PV.viewID);
        }
        ConfigurableJoint CJ = gameObject.AddComponent<ConfigurableJoint>();
        CJ.anchor = transform.InverseTransformPoint(hitch.position);
        CJ.connectedBody = implement.attachment_rb != null ? implement.attachment_rb : implement.GetComponent<Rigidbody>();
        CJ.connectedAnchor = CJ.connectedBody.transform.InverseTransformPoint(implement.hitch.position);
        CJ.enableCollision = false;
        CJ.xMotion = ConfigurableJointMotion.Locked;
        CJ.yMotion = ConfigurableJointMotion.Locked;
        CJ.zMotion = ConfigurableJointMotion.Locked;
        CJ.angularXMotion = ConfigurableJointMotion.Free;
        CJ.angularYMotion = ConfigurableJointMotion.Free;
        CJ.angularZMotion = ConfigurableJointMotion.Limited;
        hitch_joints.Add(CJ);

        if (LoaderControls != null && hitch == LoaderControls.attachment_point) {
            LoaderControls.connected_implement = implement;
        } else if (hitches.Length > 1 && hitch == hitches[1]) {
            fh_connected_implement = implement;
        } else {
            connected_implement = implement;
        }
        implement.connected_vehicle = this;
        implement.is_connected = true;
        if (implement.connected_trailer != null) {
            implement.connected_trailer.connected_vehicle = this;
        }
    }

    /// <summary>
    /// Lets go of everything on the hitches and the loader; ownership goes back to the master so
    /// the implements keep being simulated, as in DisconnectTrailer.
    /// </summary>
    public void DisconnectImplement(bool mp_sync) {
        foreach (ImplementController implement in new[] { connected_implement, fh_connected_implement, LoaderControls != null ? LoaderControls.connected_implement : null }) {
            if (implement == null) {
                continue;
            }
            if (LC.playing_multiplayer && mp_sync == false) {
                implement.PV.TransferOwnership(PhotonNetwork.masterClient);
            }
            implement.connected_vehicle = null;
            implement.is_connected = false;
        }
        if (LC.playing_multiplayer && mp_sync == false) {
            LC.MC.photonView.RPC("DisconnectImplementMultiplayer", PhotonTargets.Others, PV.viewID);
        }
        foreach (ConfigurableJoint CJ in hitch_joints) {
            Destroy(CJ);
        }
        hitch_joints.Clear();
        connected_implement = null;
        fh_connected_implement = null;
        if (LoaderControls != null) {
            LoaderControls.connected_implement = null;
        }
    }
}
