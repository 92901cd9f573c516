// Stands in for Unity's UI components (namespace UnityEngine.UI): UIBehaviour, Graphic, Text, Image, Selectable,
// Button, Slider, InputField and BaseMeshEffect. Nothing is drawn; each keeps what the scripts set and read.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }

    public class Image : MaskableGraphic
    {
        private float _fillAmount = 1f;

        public Sprite sprite { get; set; }

        // Kept within 0..1, as Unity does.
        public float fillAmount
        {
            get { return _fillAmount; }
            set { _fillAmount = Mathf.Clamp01(value); }
        }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        // The click wired in the view (prefab text onClick=Method[:arg]), as the editor wires a persistent listener:
        // a public method of a component on the button's object or a parent, with the argument when it takes one.
        internal string persistentCall;

        public Button()
        {
            onClick.persistent = CallPersistent;
        }

        private void CallPersistent()
        {
            if (string.IsNullOrEmpty(persistentCall))
            {
                return;
            }
            string[] parts = persistentCall.Split(':');
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (Component c in t.GetComponents<Component>())
                {
                    System.Reflection.MethodInfo m = System.Array.Find(c.GetType().GetMethods(), x => x.Name == parts[0] && x.GetParameters().Length == parts.Length - 1);
                    if (m != null)
                    {
                        m.Invoke(c, parts.Length == 1 ? null : new[] { System.Convert.ChangeType(parts[1], m.GetParameters()[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) });
                        return;
                    }
                }
            }
            Debug.LogError("Button " + name + ": no method " + persistentCall);
        }
    }

    public class Slider : Selectable
    {
        private float _value;

        // Kept within 0..1, the slider's default range.
        public float value
        {
            get { return _value; }
            set { _value = Mathf.Clamp01(value); }
        }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }
}
