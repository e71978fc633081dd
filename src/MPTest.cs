/*
 * Checks a round trip through MultiplayerController.Compress and Decompress on a 256 by 256 ushort
 * grid, logging the three byte lengths and the first four values.
 */
using UnityEngine;

public class MPTest : MonoBehaviour {
    ushort[,] ushort_arr = new ushort[256, 256];

    void Start () {
		for (int i = 0; i < 256; i++) {
            for (int j = 0; j < 256; j++) {
                // Values are multiples of 100 from 0 to 1000: Random.Range(0, 1000) gives 0 to
                // 999, and Math.Round rounds halves to even, so 250 becomes 200.
                ushort_arr[i, j] = (ushort)(System.Math.Round(UnityEngine.Random.Range(0, 1000) / 100.0) * 100.0);
            }
        }
        byte[] itemBytes = new byte[(ushort_arr.GetLength(0) * ushort_arr.GetLength(1)) * sizeof(ushort)];

        System.Buffer.BlockCopy(ushort_arr, 0, itemBytes, 0, itemBytes.Length);
        byte[] compressed = MultiplayerController.Compress(itemBytes);
        byte[] decompressed = MultiplayerController.Decompress(compressed);
        Debug.Log(itemBytes.Length);
        Debug.Log(compressed.Length);
        Debug.Log(decompressed.Length);

        ushort[,] ret_arr = new ushort[256, 256];

        // Copying at most the decompressed length keeps BlockCopy in bounds if output is shorter
        // than 131,072 bytes.
        System.Buffer.BlockCopy(decompressed, 0, ret_arr, 0, System.Math.Min(ret_arr.GetLength(0) * ret_arr.GetLength(1) * sizeof(ushort), decompressed.Length));

        for (int i = 0; i < 2; i++) {
            for (int j = 0; j < 2; j++) {
                Debug.Log(ret_arr[i, j]);
            }
        }
    }
	
	void Update () {
		
	}
}
