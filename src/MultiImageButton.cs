using UnityEngine.UI;

/// <summary>
/// A button drawn with several images.
/// </summary>
public class MultiImageButton : Button
{
}
