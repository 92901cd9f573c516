using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Floating numbers on the HUD: each one is a copy of floatText that rises for a while and goes away.
/// </summary>
public class UIFloatNumberManager : MonoBehaviour
{
    public Text floatText;
    public float duration = 1f;
    public float rise = 60f;

    void Awake()
    {
        floatText.gameObject.SetActive(false);
    }

    public void ShowDamage(Vector3 position, string text)
    {
        Text item = Instantiate(floatText, transform);
        item.text = text;
        item.transform.position = position;
        item.gameObject.SetActive(true);
        StartCoroutine(Float(item));
    }

    IEnumerator Float(Text item)
    {
        Vector3 start = item.transform.position;
        for (float t = 0; t < duration; t += Time.deltaTime)
        {
            item.transform.position = start + Vector3.up * (rise * t / duration);
            yield return null;
        }
        Destroy(item.gameObject);
    }
}
