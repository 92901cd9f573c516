/*
 * Toggles mapNode from a UI event: each call applies the flag and then flips it, so the first call
 * hides the node and the next shows it.
 */
using UnityEngine;

public class UIGraphicsDebug : MonoBehaviour {
    public GameObject mapNode;

    private bool _disable;

    void Start () {
        
    }
    
    void Update () {
        
    }

    public void OnDisableMap()
    {
        mapNode.SetActive(_disable);
        _disable = !_disable;
    }
}
