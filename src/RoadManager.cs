using UnityEngine;

public class RoadManager : MonoBehaviour
{
    public GameObject[] tilePrefabs;
    Transform playerTransform;

    private float spawnZ = 0;
    private float tileLength = 120;
    private int amnTilesOnScreen = 2;

    void Start()
    {
        playerTransform = GameObject.FindGameObjectWithTag("Player").transform;

        for(int i = 0; i < amnTilesOnScreen; i++)
        {
            SpawnTile();
        }
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Spawns once the player passes a point two tiles behind the next spawn. After the two
        // start tiles spawnZ is 240, so this fires when z > 0.
        if(playerTransform.position.z > spawnZ - (amnTilesOnScreen * tileLength))
        {
            SpawnTile();
        }
    }

    void SpawnTile(int prefabIndex = -1)
    {
        GameObject obj =Instantiate(tilePrefabs[0]);
        obj.transform.SetParent(transform);
        // Tiles are laid end to end along z; each one sits at spawnZ, which then advances by
        // tileLength.
        obj.transform.position = new Vector3(0, 0, spawnZ);
        spawnZ += tileLength;
    }
}
