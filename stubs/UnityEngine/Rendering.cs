// Stand-in for the Unity engine: what the scripts call of rendering, with no renderer behind it.
using System.Linq;

namespace UnityEngine;

public class Material : Object
{
    public Material(string name) => this.name = name;
}

public class Renderer : Component
{
    Material[] own = new Material[0];

    public Material[] materials
    {
        get => (Material[])(own = own.Select(m => m.name.EndsWith(" (Instance)") ? m : new Material(m.name + " (Instance)")).ToArray()).Clone();
        set => own = value;
    }
}

public class Camera : Behaviour
{
    public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

    /// <summary>
    /// Ignores the point, always casting along the camera's forward; Unity casts through the given
    /// viewport point.
    /// </summary>
    public Ray ViewportPointToRay(Vector3 centre) => new Ray { origin = transform.position, direction = transform.forward };
}

public enum TextAlignment
{
    Center
}

public class TextMesh : Component
{
    public string text = "";
    public int fontSize;
    public Color color;
    public TextAlignment alignment;
}

public class Canvas : Behaviour
{
}
