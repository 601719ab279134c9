// Stand-in for the Unity engine: objects, components and transforms.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    public virtual string name { get; set; }

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        T copy = Instantiate(original, null);
        Transform placed = Of(copy).transform;
        placed.position = position;
        placed.rotation = rotation;
        return copy;
    }

    /// <summary>
    /// Only the object's own components are copied, each shallowly, and its children are not,
    /// unlike Unity, which clones the whole hierarchy.
    /// </summary>
    public static T Instantiate<T>(T original, Transform parent) where T : Object
    {
        GameObject source = Of(original);
        GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
        copy.components.Clear();
        foreach (Component component in source.components)
        {
            Component copied = (Component)component.MemberwiseClone();
            copied.gameObject = copy;
            copy.components.Add(copied);
        }
        copy.transform = (Transform)copy.components[0];
        copy.transform.parent = parent;
        return (T)(original == source ? copy : (object)copy.components[source.components.IndexOf(original as Component)]);
    }

    /// <summary>
    /// Removes the object and its children at once, even when given a component, whereas Unity
    /// removes only that component and only at the end of the frame.
    /// </summary>
    public static void Destroy(Object obj) => Scene.objects.RemoveAll(o => o.transform.IsChildOf(Of(obj).transform));

    static GameObject Of(Object obj) => obj as GameObject ?? (obj as Component).gameObject;
}

public class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    public Transform transform;
    public string tag = "Untagged";
    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Scene.objects.Add(this);
    }

    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();

    public T[] GetComponents<T>() => components.OfType<T>().ToArray();

    public static GameObject Find(string name) => FindGameObjectsWithTag(null).FirstOrDefault(o => o.name == name);

    /// <summary>
    /// A null tag matches every active object here; Unity does not accept a null tag.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) => Scene.objects.Where(o => (tag ?? o.tag) == o.tag && o.activeInHierarchy).ToArray();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public string tag { get => gameObject.tag; set => gameObject.tag = value; }

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
}

public class MonoBehaviour : Behaviour
{
    public void StartCoroutine(IEnumerator routine) => Scene.Resume(this, routine);
}

public class Transform : Component
{
    public Transform parent;
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 eulerAngles { set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
    public Vector3 forward => rotation * Vector3.forward;

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
    }

    public void Translate(Vector3 translation) => position += rotation * translation;

    public void Rotate(Vector3 eulers) => localRotation *= Quaternion.Euler(eulers.x, eulers.y, eulers.z);

    public void LookAt(Transform target)
    {
        Vector3 to = target.position - position;
        rotation = Quaternion.Euler(-System.MathF.Asin(to.y / to.magnitude) * Mathf.Rad2Deg, System.MathF.Atan2(to.x, to.z) * Mathf.Rad2Deg, 0f);
    }

    public bool IsChildOf(Transform other) => this == other || parent != null && parent.IsChildOf(other);
}
