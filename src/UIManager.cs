/*
 * Keeps the most recently awakened UIManager in a static field and exposes the shared UIManagerT
 * singleton through Singleton.
 */
using UnityEngine;
using ClientCore;

public class UIManager : MonoBehaviour {
	/// <summary>
	/// Unique stance for UI Manager.
	/// </summary>
	private static UIManager _instance;
	public static UIManager instance
	{
		get { return _instance; }
	}
	public static UIManagerT Singleton
	{
		get { return TSingleton<UIManagerT>.Singleton; }
	}
	
    [HideInInspector]
    public HUD hud;
    [HideInInspector]
    public MainPanel mainPanel;
    void Awake()
    {
        // A later UIManager's Awake replaces this reference.
        _instance = this;      
    }
    void OnDestroy()
    {
        Debug.LogError("Destroy UIMnager");
    }
}
