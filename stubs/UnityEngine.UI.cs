// Stand-in for the Unity engine: the UI parts that src/ calls.
namespace UnityEngine.UI;

public class Slider : Component { public float value; }
public class Text : Component { public string text; }
