// Stand-in for PoolManager (PathologicalGames): a SpawnPool registers under its name when it
// wakes and spawns active copies of its prefabs, which it holds as inactive children. Not its code.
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
        public string poolName;

        public Transform Spawn(string prefabName)
        {
            return __Spawn(prefabName);
        }

        private Transform __Spawn(string prefabName)
        {
            var clone = Instantiate(transform.Find(prefabName).gameObject, transform);
            clone.SetActive(true);
            return clone.transform;
        }

        private void Awake()
        {
            PoolManager.Pools[poolName] = this;
        }
        private void OnDestroy()
        {
            PoolManager.Pools.Remove(poolName);
        }
    }
}
