/*
 * Each frame, returns this object to its parent SpawnPool once it falls more than despawnOffset
 * units behind the bike along z.
 */
using UnityEngine;
using PathologicalGames;

public class AutoDespawn : MonoBehaviour
{
    private SpawnPool _spawnPool;

    private BikeControlEx _bike;

    private Transform _trans;

    public float despawnOffset = 30.0f;

	void Start ()
	{
	    _spawnPool = transform.parent.GetComponent<SpawnPool>();
	    _bike = BikeControlEx.instance;
	    _trans = transform;    
	}
	
	void Update ()
	{
	    if (_trans.position.z < _bike.posZ - despawnOffset)
	    {
            _spawnPool.Despawn(_trans);    
	    }
	}
}
