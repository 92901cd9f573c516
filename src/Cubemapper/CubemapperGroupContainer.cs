/*
 * Empty MonoBehaviour with no members, fields or behaviour of its own.
 */
using UnityEngine;

namespace Cubemapper
{
    public class CubemapperGroupContainer : MonoBehaviour
    {
    }
}
