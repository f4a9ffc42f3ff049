using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns a widget's value events into handlers of object[]: arr[0] is the new value (a toggle's isOn,
/// an input field's text) and arr[1] the widget's GameObject, so one handler can serve several
/// widgets. Handlers stack like UnityEvent listeners. With isPlaySound the click sound plays first.
/// </summary>
public static class MyWidgetEvent
{
    public delegate void WidgetDelegate(params object[] arr);

    public static void RegisterUIEvent(GameObject go, my_WidgetEvent type, WidgetDelegate handler, bool isPlaySound = false)
    {
        switch (type)
        {
            case my_WidgetEvent.toggle:
                go.GetComponent<Toggle>().onValueChanged.AddListener((bool isOn) => Call(go, handler, isPlaySound, isOn));
                break;
            case my_WidgetEvent.inputField_E:
                go.GetComponent<InputField>().onEndEdit.AddListener((string text) => Call(go, handler, isPlaySound, text));
                break;
        }
    }

    public static void RegisterUIEvent(Component widget, my_WidgetEvent type, WidgetDelegate handler, bool isPlaySound = false)
    {
        RegisterUIEvent(widget.gameObject, type, handler, isPlaySound);
    }

    private static void Call(GameObject go, WidgetDelegate handler, bool isPlaySound, object value)
    {
        if (isPlaySound)
        {
            SoundManager.Instance.PlaySoundEffect("Click");
        }
        handler(new object[] { value, go });
    }
}
