using System.Linq;
using UnityEngine;

/// <summary>
/// One 256 by 256 square of the map, from its transform's corner: whether it is owned, and its
/// crop grid, one ushort a unit square, which the master sends to the players on it.
/// </summary>
public class FieldController : MonoBehaviour {
    public enum CropType { corn, wheat, soybeans, barley, silage, hay }

    public bool is_purchased;
    public Transform purchase_transform;
    public float purchase_price;
    public PhotonView PV;
    public ushort[,] crop_grid = new ushort[256, 256];
    public int chunk_size = 4096;
    byte[][] received_chunks;

    void Awake() {
        PV = gameObject.GetComponent<PhotonView>();
    }

    // Flattens the crop under the wheel; the master's next field round sends it on.
    public void WheelHarvest(Wheel wheel, bool mp_sync) {
        int x = Mathf.Clamp(Mathf.FloorToInt(wheel.transform.position.x - transform.position.x), 0, 255);
        int z = Mathf.Clamp(Mathf.FloorToInt(wheel.transform.position.z - transform.position.z), 0, 255);
        crop_grid[x, z] = 0;
    }

    /// <summary>
    /// Zips the grid, the current tile states, and sends it in chunks to each listed player. This
    /// level keeps no weeds or logs per field, so a full update carries the grid alone.
    /// </summary>
    public void SendFieldData(int[] players, bool full_update, bool send_extras) {
        byte[] raw = new byte[crop_grid.Length * sizeof(ushort)];
        System.Buffer.BlockCopy(crop_grid, 0, raw, 0, raw.Length);
        byte[] data = MultiplayerController.Compress(raw);
        int count = (data.Length + chunk_size - 1) / chunk_size;
        for (int i = 0; i < count; i++) {
            byte[] chunk = data.Skip(i * chunk_size).Take(chunk_size).ToArray();
            foreach (int id in players) {
                PV.RPC("ReceiveFieldData", PhotonPlayer.Find(id), i, count, chunk);
            }
        }
    }

    // Joins the chunks once all have come, unzips them and fills the grid.
    [PunRPC]
    void ReceiveFieldData(int index, int count, byte[] chunk) {
        if (received_chunks == null || received_chunks.Length != count) {
            received_chunks = new byte[count][];
        }
        received_chunks[index] = chunk;
        if (received_chunks.Any(c => c == null)) {
            return;
        }
        byte[] raw = MultiplayerController.Decompress(received_chunks.SelectMany(c => c).ToArray());
        received_chunks = null;
        System.Buffer.BlockCopy(raw, 0, crop_grid, 0, System.Math.Min(raw.Length, crop_grid.Length * sizeof(ushort)));
    }
}
