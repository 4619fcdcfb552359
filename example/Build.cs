/*
 * Creates GameObjects and components in code, places them and fills the fields an inspector would
 * otherwise set. Obj is the base: it makes an object, optionally with a RectTransform, parents it
 * and places it locally. Add, Box, Trigger, Btn, Text and Rect each build on Obj. Set writes
 * non-public fields by reflection. Clip makes a new clip on every read, so every AudioSource and
 * SoundCard built here gets its own clip.
 */
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small helpers the scene builders use to make objects and set their inspector fields in code.
/// </summary>
public static class Build
{
    /// <summary>
    /// Layer indices, not masks; callers build masks as 1 &lt;&lt; layer, so PlayerLayer 3 gives
    /// mask 8.
    /// </summary>
    public const int PlayerLayer = 3, GroundLayer = 6, HazardLayer = 7, LadderLayer = 8, PickupLayer = 9;

    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool ui = false)
    {
        // Only the ui form carries a RectTransform, which is what makes the cast in Rect valid.
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // worldPositionStays is false, so the x and y set below are relative to the parent; with
        // no parent the object stays at the scene root.
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component
    {
        return Obj(name, parent, x, y).AddComponent<T>();
    }

    public static Button Btn(string name, Transform parent, string label = null)
    {
        var btn = Add<Button>(name, parent);
        // The label defaults to the button's own name and sits on a child named name + "Label";
        // Program.Click can find the button by either.
        Text(name + "Label", btn.transform, label ?? name);
        return btn;
    }

    public static TMP_Text Text(string name, Transform parent, string text = "")
    {
        var t = Add<TextMeshProUGUI>(name, parent);
        t.text = text;
        return t;
    }

    public static RectTransform Rect(string name, Transform parent, float w, float h)
    {
        var rt = (RectTransform)Obj(name, parent, ui: true).transform;
        rt.sizeDelta = new Vector2(w, h);
        return rt;
    }

    /// <summary>A solid box on the ground layer, given by its centre and size.</summary>
    public static BoxCollider2D Box(string name, Transform parent, float x, float y, float w, float h, int layer = GroundLayer, float angle = 0)
    {
        var col = Add<BoxCollider2D>(name, parent, x, y);
        col.size = new Vector2(w, h);
        col.gameObject.layer = layer;
        // Sets the world rotation in degrees about z, replacing any rotation the object takes from
        // its parent.
        col.transform.rotation = Quaternion.Euler(0, 0, angle);
        return col;
    }

    public static BoxCollider2D Trigger(string name, Transform parent, float x, float y, float w, float h, int layer = 0)
    {
        // Unlike Box, the default layer here is 0, not GroundLayer.
        var col = Box(name, parent, x, y, w, h, layer);
        col.isTrigger = true;
        return col;
    }

    public static AudioSource Audio(GameObject go)
    {
        var a = go.AddComponent<AudioSource>();
        a.clip = Clip;
        return a;
    }

    /// <summary>
    /// A one-second mono clip: 44100 samples at 44100 Hz.
    /// </summary>
    public static AudioClip Clip => AudioClip.Create("blank", 44100, 1, 44100, false);

    public static SoundCard Card()
    {
        var card = ScriptableObject.CreateInstance<SoundCard>();
        card.sounds = new[] { Clip };
        return card;
    }

    /// <summary>Sets a private inspector field, as the engine's serializer would.</summary>
    public static void Set(object target, string field, object value)
    {
        var t = target.GetType();
        FieldInfo f = null;
        // Walks up the base types because GetField does not return private fields declared on a
        // base class; it stops at the first type that declares the field.
        while (f == null && t != null)
        {
            f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            t = t.BaseType;
        }
        f.SetValue(target, value);
    }

    public static SerialKeyValuePair<Button, UISubmodule> Link(Button b, UISubmodule page)
    {
        return new SerialKeyValuePair<Button, UISubmodule> { key = b, val = page };
    }
}
