/*
 * Windows are opened by name from Resources/UI and recorded in _windows. GetWindow treats an entry
 * whose object has been destroyed as closed, so ShowWindow then loads a fresh one and overwrites
 * the entry. DestroyWindow removes the entry and destroys its object. The root is built on first
 * use and kept across scene loads.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ClientCore
{
    /// <summary>
    /// Opens windows by name from Resources/UI/&lt;name&gt; under one UI root that lives across scenes.
    /// </summary>
    public class UIManagerT : TSingleton<UIManagerT>
    {
        private class Panel : WPanelInterface
        {
            public GameObject go;

            public GameObject GetGameObject()
            {
                return go;
            }
        }

        private Dictionary<string, Panel> _windows = new Dictionary<string, Panel>();
        private GameObject _root;

        public GameObject root
        {
            get
            {
                // Unity's == reports a destroyed object as null, so a destroyed root is built
                // again.
                if (_root == null)
                {
                    _root = new GameObject("UIRoot");
                    _root.AddComponent<Canvas>();
                    Object.DontDestroyOnLoad(_root);
                    GameObject cam = new GameObject("UICamera");
                    cam.tag = "UICamera";
                    cam.AddComponent<Camera>();
                    cam.transform.SetParent(_root.transform);
                }
                return _root;
            }
        }

        /// <summary>
        /// Returns the window when it is open, else loads and opens it.
        /// </summary>
        public WPanelInterface ShowWindow(string name, params Object[] args)
        {
            WPanelInterface open = GetWindow(name);
            // An open window is returned as is, and args are not used on either path.
            if (open != null)
            {
                return open;
            }
            GameObject prefab = Resources.Load<GameObject>("UI/" + name);
            if (prefab == null)
            {
                Debug.LogError("No window " + name);
                return null;
            }
            Panel panel = new Panel();
            _windows[name] = panel;
            panel.go = Object.Instantiate(prefab, root.transform);
            // Renaming the instance from its "(Clone)" name gives paths such as UIRoot/MainMenu.
            panel.go.name = name;
            return panel;
        }

        public WPanelInterface GetWindow(string name)
        {
            Panel panel;
            if (_windows.TryGetValue(name, out panel) && panel.go != null)
            {
                return panel;
            }
            return null;
        }

        public void DestroyWindow(string name)
        {
            Panel panel;
            // An unknown name does nothing, and Object.Destroy takes effect at the end of the
            // frame.
            if (_windows.TryGetValue(name, out panel))
            {
                _windows.Remove(name);
                if (panel.go != null)
                {
                    Object.Destroy(panel.go);
                }
            }
        }
    }
}
