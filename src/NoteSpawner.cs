/*
 * Spawns a note prefab at its own position at most once per 1.5 s: after a spawn at 10.0, a call
 * at 11.2 is dropped and one at 11.6 spawns.
 */
using UnityEngine;

public class NoteSpawner : MonoBehaviour
{
    public GameObject keyparent;
    public float lastSpawnTime;

    
    public void TrySpawnNote()
    {
        
        if (Time.time - lastSpawnTime > 1.5)
        {
            Instantiate(keyparent, transform.position, Quaternion.identity);
            lastSpawnTime = Time.time;
        }

    }
}
