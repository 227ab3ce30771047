/*
 * Creates one copy of a prefab at this object's position, using the prefab's own rotation, each
 * time Spawn is called.
 */
using UnityEngine;

public class SpawnObject : MonoBehaviour
{
    [SerializeField]
    GameObject objectToSpawn;

    public void Spawn()
    {
        // The copy is not parented to this object.
        Instantiate(objectToSpawn, transform.position, objectToSpawn.transform.rotation);
    }
}
