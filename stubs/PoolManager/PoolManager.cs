// Stand-in for PoolManager (PathologicalGames): a SpawnPool in the scene, registered under its
// object's name, spawns its prefabs and keeps despawned instances for reuse.
using System.Collections.Generic;

using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour
    {
        public List<GameObject> prefabs = new List<GameObject>();
        private readonly List<Transform> despawned = new List<Transform>();

        private void Awake()
        {
            PoolManager.Pools[name] = this;
        }

        // Reuses a despawned instance or makes one under the pool, then activates it.
        public Transform Spawn(string prefabName)
        {
            Transform instance = despawned.Find(t => t.name == prefabName);
            if (instance != null)
            {
                despawned.Remove(instance);
            }
            else
            {
                instance = Instantiate(prefabs.Find(p => p.name == prefabName), transform).transform;
            }
            instance.gameObject.SetActive(true);
            return instance;
        }

        public void Despawn(Transform instance)
        {
            if (!despawned.Contains(instance))
            {
                instance.gameObject.SetActive(false);
                despawned.Add(instance);
            }
        }
    }
}
