// A plain stand-in for the Unity engine's UI.
namespace UnityEngine.UI;

public class Slider : Component
{
    /// <summary>
    /// The value is not clamped here, whereas Unity's Slider clamps it to its minValue and
    /// maxValue.
    /// </summary>
    public float value;
}

public class Text : Component
{
    public string text;
}
