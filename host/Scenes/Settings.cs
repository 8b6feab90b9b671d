// The settings panels' contents (menu and battle): sound and notification toggles, the camera sensitivity slider.
using UnityEngine;

public static partial class Scenes
{
    static void SettingsContents(GameObject panel)
    {
        NGUIToggleGroup group = Kit.Add<NGUIToggleGroup>(Kit.Obj("toggles", panel));
        group.isMultipleChoose = true;
        Toggle(group.gameObject, "sound", ToggleType.Music);
        Toggle(group.gameObject, "notice", ToggleType.Notification);
        GameObject slider = Kit.Obj("sensitivity", panel);
        Kit.Add<UISlider>(slider);
        Kit.Add<NGUISensitive>(slider);
    }

    // A switch: "<name>_on" shows while the setting is on (a tap turns it off), "<name>_off" while it is off; NotShow leaves them to NGUIToggle.
    static void Toggle(GameObject parent, string name, ToggleType type)
    {
        GameObject go = Kit.Obj(name, parent);
        go.AddComponent<NotShow>();
        Kit.Add<BoxCollider>(Kit.Obj(name + "_on", go));
        Kit.Add<BoxCollider>(Kit.Obj(name + "_off", go));
        Kit.Add<NGUIToggle>(go).type = type;
    }
}
