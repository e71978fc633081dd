/*
 * Runs per-frame upkeep for a towed farm implement: it keeps it on the 1024-unit map, picks the
 * field controller under it, and drives its jack, mass, drag, dirt, lights, grain-pile visual and
 * work sound from its connection and activity flags. It also enables or disables wheel physics by
 * distance from the driven vehicle or the player. A hitched implement can take a second implement
 * behind it. Update fills nearby_trailer, ConnectTrailer or the ConnectLowboy coroutine joins the
 * two with a ConfigurableJoint, and DisconnectTrailer removes it. In multiplayer, Photon ownership
 * transfers and RPCs keep the pair on one owner and mirror connects on other clients.
 */
using System.Collections;
using System.Collections.Generic;
using System;

#pragma warning disable 0109
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class ImplementController : MonoBehaviour
{

    /// <summary>
    /// Subclasses and the trailer search in Update branch on these values.
    /// </summary>
    public enum EquipmentType { cultivator, planter, harvester, mower, trailer, fert_spreader, pulling_sled, log_grapple,anhydrous_trailer }
    public enum HitchType { tongue, threept_2, threept_3, header, semi, gooseneck, skidsteer, tractor_loader, harvester_hitch, belly_hitch, sled_hitch, snow_plow_large_hitch,snow_plow_small_hitch, snow_plow_truck_hitch,wheel_loader,forage_harvester,trailer_RGN  }

    [SerializeField]
    public string UID;

    public LevelController LC;

    public EquipmentOptions EO;

    protected LODGroup LODG;

    public DynamicOC DOC;

    public VehicleParent VP;

    public PhotonView PV;

    public bool is_active, is_hireable;

    public float working_width;

    public FieldController FC;

    public EquipmentType equipment_type;

    public HitchType hitch_type;

    public Transform threept_top;

    public FieldController.CropType crop_type;

    public VehicleController connected_vehicle;

    public TrailerController TC;

    public bool is_connected;

    public Transform hitch;

    public Transform jack;

    public float jack_up;

    public float jack_down;

    private SpringJoint jack_joint;

    private BoxCollider jack_col;

    public List<PhotonView> attached_PVs = new List<PhotonView>();

    public Rigidbody attachment_rb;

    public WheelRotationMatching WRM_wheels;

    public WheelRotationMatching WRM_other;

    /// <summary>
    /// Starts at 1; only the virtual sled-weight hooks here could change it, and the base versions
    /// are empty.
    /// </summary>
    public int pull_weight_level = 1;

    public bool show_fold, show_raise, show_activate, show_planter_fill, show_planter_marker, show_loader_grapple, show_second_hitch, show_attach_object, show_attach_object_rear;



    public bool fold, raise;

    public float age, health;

    public int storage, max_storage, max_animals;

    public float moisture_level,dirt_level;

    /// <summary>
    /// drag_active_increase is assigned as the whole drag while working, not added to the base
    /// drag. mass_storage_increase is the extra mass at a full load.
    /// </summary>
    public float drag_active_increase,mass_storage_increase;

    public float camera_extension_distance;

    public Transform grain_texture;

    /// <summary>
    /// The max values are set in the inspector; the min values are the pile's pose captured in
    /// Start, so storage lerps between the two.
    /// </summary>
    public Vector3 grain_max_pos, grain_max_scale;

    private Vector3 grain_min_pos, grain_min_scale;

    public Transform wagon_hitch, forage_wagon_target;

    public ImplementController connected_trailer, nearby_trailer, forage_wagon;

    /// <summary>
    /// CJ is the joint to the second implement, created on this object, so destroying it frees the
    /// trailer.
    /// </summary>
    private ConfigurableJoint CJ, RGN_FJ;

    /// <summary>
    /// Target connected anchor, in the trailer's local space; Update slides CJ.connectedAnchor
    /// toward it.
    /// </summary>
    private Vector3 connected_anchor_pos;

    public bool is_second_implement;

    public bool is_seedfert;

    public bool no_crop_destruction;

    public bool is_attached_trailer;

    public Renderer body_smr, body_lod, wheels_smr, wheels_smr_lod, tracks_smr, tracks_smr_lod;

    public Material body_mat, body_lod_mat, wheels_mat, wheels_lod_mat;

    /// <summary>
    /// Material slot indices into body_smr and body_lod, read once in Awake.
    /// </summary>
    public int body_index, lod_body_index;

    public bool has_lights;

    public Animation track_animation;
    public TrackAnimator track_animator;


    public Rigidbody rb;


    public AudioSource audio;
    /// <summary>
    /// Captured in Start so the idle branch of Update can restore drag and the working branch can
    /// return the volume to its original level.
    /// </summary>
    private float starting_volume, starting_mass, starting_drag;


    /// <summary>
    /// Renderer.materials and .material return per-renderer instances, so later SetFloat calls for
    /// lights and dirt change only this implement.
    /// </summary>
    private void Awake()
    {
        if(body_smr)
        {
            body_mat = body_smr.materials[body_index];
        }
        if (body_lod)
        {
            body_lod_mat = body_lod.materials[lod_body_index];
        }
        if (wheels_smr)
        {
            wheels_mat = wheels_smr.material;
        }
        if (wheels_smr_lod)
        {
            wheels_lod_mat = wheels_smr_lod.material;
        }




        // Needs one object tagged LevelController in the scene; if none is found, this line
        // throws.
        LC = GameObject.FindGameObjectWithTag("LevelController").GetComponent<LevelController>();
        LODG = gameObject.GetComponent<LODGroup>();
        DOC = gameObject.GetComponent<DynamicOC>();
        VP = gameObject.GetComponent<VehicleParent>();
        if (VP)
        {
            VP.LC = LC;
        }
        EO = gameObject.GetComponent<EquipmentOptions>();
        TC = gameObject.GetComponent<TrailerController>();

        // Staggered start between 0 and 10 so instances spawned together do not share the same
        // timer value.
        mpSyncImplementDataTimer = UnityEngine.Random.Range(0f, 10f);




    }
    protected virtual void Start()
    {
        if (UID == null || UID.Length == 0)
        {
            // The "N" format gives 32 hex digits without dashes; the first 8 are kept and
            // upper-cased, for example "3F2A9C01". Collisions are possible but unlikely.
            UID = Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper();
        }
        PV = gameObject.GetComponent<PhotonView>();
        if (grain_texture != null)
        {
            grain_min_pos = grain_texture.localPosition;
            grain_min_scale = grain_texture.localScale;
        }
        if (audio != null)
        {
            starting_volume = audio.volume;
        }
        // A Rigidbody on the same object is required; the base mass and drag read here are what
        // Update adds storage mass to and returns drag to.
        rb = gameObject.GetComponent<Rigidbody>();
        starting_mass = rb.mass;
        starting_drag = rb.drag;

        if (jack)
        {

            jack_col = jack.gameObject.GetComponent<BoxCollider>();
        }
    }

    protected virtual void Update()
    {
        


            if (transform.position.x >= 1024 || transform.position.z >= 1024 || transform.position.x < 0 || transform.position.z < 0)
        {
            // Anything that leaves the square from 0 up to (not including) 1024 on x or z is sent
            // back home, which also keeps the field grid index below in range.
            LC.IC.ResetEquipmentHome(null, this);

            
        }
        if (LC.playing_multiplayer)
        {
            

            // Remote copies seen by a non-master client drop to teleport-only sync when far away.
            // At 250 units it is always teleport-only; at 50 units it is teleport-only only if
            // DynamicOC is present and not currently showing; within 30 units it syncs normally.
            if (!PV.isMine && !PhotonNetwork.isMasterClient)
            {
                float dist = Vector3.Distance(transform.position, Camera.main.transform.position);
                if (dist > 200)
                {
                    PV.teleport_only = true;
                }
                else if (DOC != null && dist > 30 && !DOC.currently_showing)
                {
                    PV.teleport_only = true;
                }
                else
                {
                    PV.teleport_only = false;
                }
            }
            // The owner pulls a second implement it tows onto its own owner, so both bodies in the
            // joint stay with the same client.
            if (PV.isMine && connected_trailer != null)
            {
                if ( !connected_trailer.PV.isMine)
                {
                    connected_trailer.PV.TransferOwnership(PV.owner);
                }
            }
        }
        if (is_connected)
        {
            // The map is 1024 units on a side, split into a 4x4 grid of field controllers indexed
            // 4*column(x)+row(z); for example x=300, z=800 gives 4*1+3 = index 7. Positions
            // outside 0 up to 1024 are reset home earlier in this frame, so the index stays in 0..15 as
            // long as that reset has moved the object.
            FC = LC.FieldControllers[4 * Mathf.FloorToInt(transform.position.x / 1024 * 4) + Mathf.FloorToInt(transform.position.z / 1024 * 4)];
            // Each wheel is passed to the field controller so tyres flatten or harvest crop where
            // they roll.
            if (!no_crop_destruction && FC != null)
            {
                if (VP != null)
                {
                    if (VP.wheels.Length > 0)
                    {
                        for (int i = 0; i < VP.wheels.Length; i++)
                        {
                            FC.WheelHarvest(VP.wheels[i], false);
                        }
                    }
                }
                
            }
            if (LODG)
            {
                LODG.ForceLOD(0);
            }
            if (VP != null)
            {
                VP.SetEbrake(0);
            }

            if (jack)
            {
                

                // A lowboy keeps its jack raised only while it is the second implement behind the
                // driven vehicle's implement. Otherwise it lowers at 0.5 units per second with its
                // collider on, even though it is flagged connected.
                if (hitch_type == HitchType.trailer_RGN)
                {
                    if (connected_vehicle != null && connected_vehicle.connected_implement != null && connected_vehicle.connected_implement.connected_trailer != null && connected_vehicle.connected_implement.connected_trailer == this)
                    {
                        jack.localPosition = new Vector3(jack.localPosition.x, jack_up, jack.localPosition.z);
                        if (jack_col != null)
                        {
                            jack_col.enabled = false;
                        }
                    }
                    else
                    {
                        jack.localPosition = Vector3.MoveTowards(jack.localPosition, new Vector3(jack.localPosition.x, jack_down, jack.localPosition.z), 0.5f * Time.deltaTime);
                        if (jack_col != null)
                        {
                            jack_col.enabled = true;
                        }
                    }
                }
                
                else
                {
                    jack.localPosition = new Vector3(jack.localPosition.x, jack_up, jack.localPosition.z);
                    if (jack_col != null)
                    {
                        jack_col.enabled = false;
                    }
                }
            }

            // The divisor's 0.0001 keeps an empty or zero-capacity implement at its base mass. For
            // example, storage 500 of 1000 with a 2000 increase adds about 1000 mass.
            rb.mass = starting_mass + (storage / (max_storage + 0.0001f)) * mass_storage_increase;

            if (body_mat != null)
            {
                // Lights turn on only for the implement behind the vehicle being driven. If that
                // implement has no lights, the value is left as it was.
                if (LC.is_driving && connected_vehicle == LC.current_vehicle)
                {
                    if (has_lights)
                    {
                        body_mat.SetFloat("_Lights", 0.75f);
                    }
                }
                else
                {
                    body_mat.SetFloat("_Lights", 0f);
                }
            }

            // nearby_trailer is rebuilt every frame and stays null while a trailer is already
            // connected. The first free implement whose hitch is within 0.9 units of wagon_hitch
            // and matches one of the type pairings wins. ConnectTrailer reads this result.
            if (wagon_hitch != null)
            {
                nearby_trailer = null;
                if (connected_trailer == null)
                {
                    foreach (ImplementController C in LC.Implements)
                    {

                        if (nearby_trailer == null && C.connected_vehicle == null)
                        {

                            if ((equipment_type == EquipmentType.harvester && C.hitch_type == HitchType.tongue && C.crop_type == FieldController.CropType.silage)
                                    || (equipment_type == EquipmentType.trailer && C.hitch_type == HitchType.tongue)
                                    || (equipment_type == EquipmentType.fert_spreader && C.equipment_type == EquipmentType.anhydrous_trailer && C.hitch_type == HitchType.tongue)
                                    || (equipment_type == EquipmentType.trailer && C.equipment_type == EquipmentType.trailer && hitch_type == HitchType.semi && C.hitch_type == HitchType.trailer_RGN))

                            {
                                if (Vector3.Distance(wagon_hitch.position, C.hitch.position) < 0.9f)
                                {
                                    nearby_trailer = C;
                                }

                            }
                        }
                    }
                }

            }


        }
        else
        {
            if (LODG)
            {
                LODG.ForceLOD(-1);
            }
            if (VP != null)
            {
                VP.SetEbrake(1f);
            }
            if (jack)
            {
                // When unhitched, the rule is reversed: a lowboy's jack snaps up, while other
                // implements lower their jack onto the ground.
                if (hitch_type == HitchType.trailer_RGN)
                {
                    jack.localPosition = new Vector3(jack.localPosition.x, jack_up, jack.localPosition.z);
                    if (jack_col != null)
                    {
                        jack_col.enabled = false;
                    }
                }
                else
                {
                    jack.localPosition = Vector3.MoveTowards(jack.localPosition, new Vector3(jack.localPosition.x, jack_down, jack.localPosition.z), 0.5f * Time.deltaTime);
                    if (jack_col != null)
                    {
                        jack_col.enabled = true;
                    }
                }

            }
            // An unhitched implement cannot be working, so the drag and sound block below always
            // takes its idle branch.
            is_active = false;


        }

        if(body_mat!=null)
        {
            dirt_level = Mathf.Clamp01(dirt_level);
            body_mat.SetFloat("_DirtCutoff", dirt_level);
            if(wheels_mat)
            {
                wheels_mat.SetFloat("_DirtCutoff", dirt_level);
            }
        }
        




            // While working, age advances 32 times faster than real time; one real second adds 32.
            if (is_connected && is_active)
            {
                age += Time.deltaTime * 32;
                rb.mass = starting_mass + (storage / (max_storage + 0.0001f)) * mass_storage_increase;
                rb.drag = drag_active_increase;
            if (audio != null)
            {
                audio.pitch = Mathf.Lerp(audio.pitch, 1f, 0.25f * Time.deltaTime);
                audio.volume = Mathf.Lerp(audio.volume, starting_volume, 2f * Time.deltaTime);
                if (!audio.isPlaying)
                {
                    audio.Play();
                }
            }
                
            }
            else
            {
                rb.drag = starting_drag;
            // Lerp only approaches 0.6, so the pitch never reaches it. The 0.61 threshold is what
            // finally stops the clip.
            if (audio != null && audio.isPlaying)
            {
                audio.pitch = Mathf.Lerp(audio.pitch, 0.6f, 2f * Time.deltaTime);
                audio.volume = Mathf.Lerp(audio.volume, 0f, 2f * Time.deltaTime);
                if (audio.pitch < 0.61f)
                {
                    audio.Stop();
                }
            }
        }

        if (grain_texture != null)
        {

            if (storage <= 0)
            {
                grain_texture.gameObject.SetActive(false);
            }
            else
            {
                grain_texture.gameObject.SetActive(true);
            }
            // The fill fraction sets both scale and position. For example, 250 of 1000 places the
            // pile a quarter of the way from empty to full. Vector3.Lerp clamps t, so overfilling
            // shows the full pose.
            grain_texture.localScale = Vector3.Lerp(grain_min_scale, grain_max_scale, (float)storage / max_storage);
            grain_texture.localPosition = Vector3.Lerp(grain_min_pos, grain_max_pos, (float)storage / max_storage);
        }

        if(VP != null)
        {
            if(connected_vehicle != null && connected_vehicle.hired_worker)
            {
                VP.EnableWheels();
            }
            else if (LC.is_driving && LC.current_vehicle != null)
            {
                // Away from the driven vehicle by more than 10 units, wheel physics is turned off
                // unless this implement is towed along, either behind a towed vehicle or as an
                // attached trailer. Second implements are exempt.
                if (is_second_implement == false && LC.current_vehicle.connected_implement != this && Vector3.Distance(transform.position, LC.current_vehicle.transform.position) > 10)
                {
                    if (connected_vehicle != null)
                    {
                        if (connected_vehicle.is_towed == true || is_attached_trailer)
                        {
                            VP.EnableWheels();
                        }
                        else
                        {
                            VP.DisableWheels();
                        }
                    }
                    else
                    {
                        if (is_attached_trailer)
                        {
                            VP.EnableWheels();
                        }
                        else
                        {
                            VP.DisableWheels();
                        }
                    }

                }
                else if (PV.isMine && VP.EnableWheels())
                {
                    ResetVehiclePhysics();
                }
            }
            else if (!LC.is_driving )
            {
                // On foot, the same 10-unit rule is measured from the player, and only the master
                // client that owns the implement re-enables and resets.
                if(!is_attached_trailer && Vector3.Distance(transform.position, LC.Player.transform.position) > 10)
                {
                    VP.DisableWheels();
                }
                else if (PhotonNetwork.isMasterClient && PV.isMine && VP.EnableWheels())
                {
                    ResetVehiclePhysics();
                }
            }
        }
        else if (LC.playing_multiplayer)
        {
            if (PV.isMine)
            {
                if ((int)sled_pull_distance != -5)
                {
                    rb.isKinematic = false;
                }
            }
            else
            {
                rb.isKinematic = true;
            }
        }

        // Vector3.Equals compares exactly. Auto-configuration is turned off so the manual anchor
        // is not recomputed, and the anchor then creeps toward the stored target at 0.25 units per
        // second.
        if (connected_trailer != null && CJ != null)
        {
            if(!CJ.connectedAnchor.Equals(connected_anchor_pos))
            {
                CJ.autoConfigureConnectedAnchor = false;
                CJ.connectedAnchor = Vector3.MoveTowards(CJ.connectedAnchor, connected_anchor_pos, Time.deltaTime * 0.25f);

            }
        }
    }
    public virtual void Action1()
    {

    }
    public virtual void Action2()
    {

    }
    public virtual void Action3()
    {

    }
    public virtual void Action4()
    {

    }


    /// <summary>
    /// Requires nearby_trailer, which Update sets. mp_sync true skips the ownership transfer and
    /// the RPC, so a connect received from another client is not broadcast again.
    /// </summary>
    public void ConnectTrailer(bool mp_sync)
    {
        if (nearby_trailer.hitch_type == HitchType.trailer_RGN)
        {
            nearby_trailer.attachment_rb.isKinematic = true;
            StartCoroutine(ConnectLowboy(mp_sync));
        }
        else
        {
            if (LC.playing_multiplayer && mp_sync == false)
            {
                nearby_trailer.PV.TransferOwnership(PhotonNetwork.player);
                LC.MC.photonView.RPC("ConnectSecondImplementMultiplayer", PhotonTargets.Others, PV.viewID, nearby_trailer.PV.viewID);
            }
            CJ = gameObject.AddComponent<ConfigurableJoint>();
            CJ.anchor = transform.InverseTransformPoint(wagon_hitch.position);
            CJ.autoConfigureConnectedAnchor = true;
            CJ.connectedAnchor = nearby_trailer.attachment_rb.transform.InverseTransformPoint(nearby_trailer.hitch.position);
            connected_anchor_pos = nearby_trailer.attachment_rb.transform.InverseTransformPoint(nearby_trailer.hitch.position);
            CJ.connectedBody = nearby_trailer.attachment_rb;
            CJ.enableCollision = false;

            // Linear motion is limited and the joint pitches and yaws freely, but roll is capped
            // at 5 degrees, so the wagon can swing through turns without tipping off the hitch.
            CJ.xMotion = ConfigurableJointMotion.Limited;
            CJ.yMotion = ConfigurableJointMotion.Limited;
            CJ.zMotion = ConfigurableJointMotion.Limited;
            CJ.angularXMotion = ConfigurableJointMotion.Free;
            CJ.angularYMotion = ConfigurableJointMotion.Free;
            CJ.angularZMotion = ConfigurableJointMotion.Limited;
            SoftJointLimit sjl = new SoftJointLimit();
            sjl.limit = 5f;
            CJ.angularZLimit = sjl;


            nearby_trailer.connected_vehicle = connected_vehicle;
            nearby_trailer.is_connected = true;
            connected_trailer = nearby_trailer;
            connected_trailer.is_second_implement = true;
        }
    }

    /// <summary>
    /// Does nothing when no second implement is connected. Ownership of the released implement goes
    /// back to the master client.
    /// </summary>
    public void DisconnectTrailer(bool mp_sync)
    {
        if (connected_trailer != null)
        {

            if (CJ != null)
            {

                Destroy(CJ);

            }

            if (RGN_FJ != null)
            {

                Destroy(RGN_FJ);

            }
            if (LC.playing_multiplayer && mp_sync == false)
            {
                connected_trailer.PV.TransferOwnership(PhotonNetwork.masterClient);

                LC.MC.photonView.RPC("DisconnectSecondImplementMultiplayer", PhotonTargets.Others, PV.viewID);
            }
            connected_trailer.is_connected = false;
            connected_trailer.is_second_implement = false;
            connected_trailer.connected_vehicle = null;
            connected_trailer = null;

        }

    }

    /// <summary>
    /// Each yield lets a physics step apply the previous move before the next one. The trailer's
    /// yaw is matched to this body, then it is slid horizontally so the hitch points coincide in x
    /// and z with height unchanged, and then it is rigidly joined.
    /// </summary>
    public IEnumerator ConnectLowboy(bool mp_sync)
    {
        // Held here because Update may clear nearby_trailer between physics ticks.
        ImplementController trailer = nearby_trailer;
        yield return new WaitForFixedUpdate();

        if (trailer != null)
        {
            trailer.attachment_rb.rotation = Quaternion.Euler(trailer.attachment_rb.rotation.eulerAngles.x, attachment_rb.rotation.eulerAngles.y, trailer.attachment_rb.rotation.eulerAngles.z);
            yield return new WaitForFixedUpdate();

            trailer.transform.position += new Vector3(wagon_hitch.position.x - trailer.hitch.position.x, 0, wagon_hitch.position.z - trailer.hitch.position.z);


            // The Rigidbody position is set to match the moved transform so the next physics step
            // does not pull the trailer back.
            trailer.attachment_rb.position = trailer.transform.position;

            yield return new WaitForFixedUpdate();
            if (trailer != null)
            {



                CJ = gameObject.AddComponent<ConfigurableJoint>();
                CJ.anchor = transform.InverseTransformPoint(wagon_hitch.position);
                CJ.autoConfigureConnectedAnchor = true;
                CJ.connectedAnchor = trailer.attachment_rb.transform.InverseTransformPoint(trailer.hitch.position);
                connected_anchor_pos = trailer.attachment_rb.transform.InverseTransformPoint(trailer.hitch.position);
                CJ.connectedBody = trailer.attachment_rb;
                CJ.enableCollision = false;

                // All six axes are locked, making the lowboy and this implement one rigid unit.
                CJ.xMotion = ConfigurableJointMotion.Locked;
                CJ.yMotion = ConfigurableJointMotion.Locked;
                CJ.zMotion = ConfigurableJointMotion.Locked;
                CJ.angularXMotion = ConfigurableJointMotion.Locked;
                CJ.angularYMotion = ConfigurableJointMotion.Locked;
                CJ.angularZMotion = ConfigurableJointMotion.Locked;


                trailer.connected_vehicle = connected_vehicle;
                trailer.is_connected = true;
                connected_trailer = trailer;
                connected_trailer.is_second_implement = true;

                // The body stays kinematic for two more physics steps after the joint exists
                // before it is released, so it is not thrown by sudden forces. Multiplayer sync is
                // sent only after that.
                yield return new WaitForFixedUpdate();
                yield return new WaitForFixedUpdate();
                connected_trailer.attachment_rb.isKinematic = false;

                if (LC.playing_multiplayer && mp_sync == false)
                {
                    connected_trailer.PV.TransferOwnership(PhotonNetwork.player);

                    LC.MC.photonView.RPC("ConnectSecondImplementMultiplayer", PhotonTargets.Others, PV.viewID, connected_trailer.PV.viewID);
                }
            }
        }
    }

    public virtual void IncreaseSledWeight()
    {
    }
    public virtual void DecreaseSledWeight()
    {

    }



    /// <summary>
    /// No-op without VehicleParent or while a hired worker drives the towing vehicle. Otherwise it
    /// stops all motion and moves VP's norm and wheels to the implement's current pose.
    /// </summary>
    public void ResetVehiclePhysics()
    {

        if (VP == null)
        {
            return;
        }
        if (is_connected && connected_vehicle != null)
        {
            if (connected_vehicle.hired_worker)
            {
                return;
            }
        }
        
        VP.EnableWheels();





        VP.rb.velocity = Vector3.zero;
        VP.rb.angularVelocity = Vector3.zero;
        VP.norm.transform.position = transform.position;
        VP.WheelsTeleport();

    }


    /// <summary>
    /// Only non-master clients add network-spawned implements to the level list here.
    /// </summary>
    public void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        if (PhotonNetwork.isMasterClient == false)
        {
            Debug.Log("Spawned Implement");
            LC.Implements.Add(this);
        }
    }

    /// <summary>
    /// Keeps LC.Implements from holding destroyed implements that the trailer search in Update
    /// would otherwise visit.
    /// </summary>
    void OnDestroy()
    {
        if (LC.Implements.Contains(this))
        {
            LC.Implements.Remove(this);
        }
    }

    [PunRPC]
    void SyncReceiveGrain(int amount, float moisture)
    {
        Debug.Log("ADFDS");
        storage += amount;
        moisture_level = moisture;
    }

    /// <summary>
    /// Sent to a joining player: the network objects lying on this implement, logs and bales
    /// whoever spawned them, are attached to it and held still.
    /// </summary>
    [PunRPC]
    void SyncAttachObjectsTrailer(int attach_index)
    {
        // The previous list is discarded. Any network object within 3 units whose root is not a
        // vehicle or implement is taken, which also excludes this implement itself, whatever its
        // distance.
        attached_PVs.Clear();
        foreach (PhotonView view in FindObjectsOfType<PhotonView>())
        {
            Transform t = view.transform;
            if (Vector3.Distance(t.position, transform.position) < 3f && t.root.GetComponent<VehicleController>() == null && t.root.GetComponent<ImplementController>() == null)
            {
                attached_PVs.Add(view);
                Rigidbody object_rb = t.GetComponent<Rigidbody>();
                if (object_rb != null)
                {
                    object_rb.isKinematic = true;
                }
            }
        }
    }
    /// <summary>
    /// Only the -5 comparison in Update reads it here.
    /// </summary>
    public float sled_pull_distance;
    /// <summary>
    /// Randomized in Awake.
    /// </summary>
    public float mpSyncImplementDataTimer;
}
