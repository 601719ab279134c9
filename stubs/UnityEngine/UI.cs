// Stand-in for the Unity engine: the UI elements and events that the scripts call.
using System;

namespace UnityEngine.UI;

public class UnityEvent<T>
{
    Action<T> listeners = delegate { };

    public void AddListener(Action<T> call) => listeners += call;

    public void Invoke(T value) => listeners(value);
}

public class Text : Component
{
    public string text = "";
}

public class InputField : Component
{
    public class SubmitEvent : UnityEvent<string>
    {
    }

    /// <summary>
    /// Setting text raises no event here; Unity's InputField raises onValueChanged.
    /// </summary>
    public string text = "";
    public SubmitEvent onEndEdit = new SubmitEvent();
}

public class Toggle : Component
{
    bool on;
    public readonly UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

    public bool isOn
    {
        get => on;
        set
        {
            if (value != on)
                onValueChanged.Invoke(on = value);
        }
    }
}
