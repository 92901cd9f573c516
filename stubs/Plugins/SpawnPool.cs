// Stands in for the PathologicalGames pool plug-in's SpawnPool: Spawn instantiates the effect prefab
// Resources/Effect/<name> under the pool (reusing one despawned before), Despawn deactivates it back into the pool.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        private List<Transform> _despawned = new List<Transform>();

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            Transform inst = null;
            for (int i = 0; i < _despawned.Count; i++)
            {
                if (_despawned[i] != null && _despawned[i].name == prefabName)
                {
                    inst = _despawned[i];
                    _despawned.RemoveAt(i);
                    break;
                }
            }
            if (inst == null)
            {
                GameObject go = Instantiate(Resources.Load<GameObject>("Effect/" + prefabName));
                go.name = prefabName;
                inst = go.transform;
                inst.SetParent(transform);
            }
            inst.position = pos;
            inst.rotation = rot;
            inst.gameObject.SetActive(true);
            return inst;
        }

        public void Despawn(Transform inst)
        {
            inst.gameObject.SetActive(false);
            if (!_despawned.Contains(inst))
            {
                _despawned.Add(inst);
            }
        }
    }
}
