using UnityEngine;

public class SpawnManager : MonoBehaviour
{
    public GameObject[] Prefabs;
    Transform playerTransform;

    /// <summary>
    /// Obstacle groups start at z 240, 250 apart. After the two start spawns spawnZ is 740, so the
    /// next spawn comes once the player passes z 240.
    /// </summary>
    private float spawnZ = 240;
    private float tileLength = 250;
    private int amnTilesOnScreen = 2;

    void Start()
    {
        playerTransform = GameObject.FindGameObjectWithTag("Player").transform;

        for (int i = 0; i < amnTilesOnScreen; i++)
        {
            SpawnTile();
        }
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (playerTransform.position.z > spawnZ - (amnTilesOnScreen * tileLength))
        {
            SpawnTile();
        }
    }

    void SpawnTile(int prefabIndex = -1)
    {
        // The exclusive upper bound keeps the index in range, and every prefab can be picked. An
        // empty Prefabs array throws here.
        GameObject obj = Instantiate(Prefabs[Random.Range(0, Prefabs.GetLength(0))]);
        obj.transform.SetParent(transform);
        // y = 1 places obstacles one unit above the road tiles.
        obj.transform.position = new Vector3(0, 1, spawnZ);
        spawnZ += tileLength;
    }
}
