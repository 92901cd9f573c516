/*
 * A MonoBehaviour whose OnGUI hook is empty, so it draws nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dplus : MonoBehaviour
{
    private void OnGUI()
    {
    }
}
