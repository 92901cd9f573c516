/*
 * Component that destroys its own GameObject as soon as Start runs.
 */
using UnityEngine;

namespace Cubemapper
{
    public class CubemapGenerator : MonoBehaviour
    {
        void Start()
        {
            Destroy(this.gameObject);
        }
    }
}
