using UnityEngine;
using UnityEngine.SceneManagement;

namespace ClientCore
{
    /// <summary>
    /// The game's start: keeps the managers, runs the client loop and shows the main menu in the garage.
    /// </summary>
    public class GameMain : MonoBehaviour
    {
        public const string MAIN_MENU = "MainMenu";

        private ClientManager _clientManager;

        void Awake()
        {
            DontDestroyOnLoad(gameObject);
            _clientManager = new ClientManager(gameObject);
            GameObject managers = Instantiate(Resources.Load<GameObject>("Managers"));
            DontDestroyOnLoad(managers);
            AdManager.instance.Init();
            SceneManager.sceneLoaded += OnSceneLoaded;
            SceneManager.LoadScene("StartGarage");
        }

        void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            // The level's HUD window goes with the level scene.
            TSingleton<UIManagerT>.Singleton.DestroyWindow("LevelCanvas");
            if (scene.name == "StartGarage")
            {
                Instantiate(Resources.Load<GameObject>("StartGarage"));
                TSingleton<UIManagerT>.Singleton.ShowWindow(MAIN_MENU);
            }
            else
            {
                TSingleton<UIManagerT>.Singleton.DestroyWindow(MAIN_MENU);
            }
        }

        void Update()
        {
            _clientManager.MainLoop((long)(Time.deltaTime * 1000));
        }

        void OnDestroy()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
            _clientManager.Destroy();
        }
    }
}
