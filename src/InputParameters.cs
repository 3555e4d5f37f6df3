/*
 * Groups input bindings as KeyCode arrays: keys per menu action, function keys, mouse buttons, and
 * joystick buttons for any joystick and for joysticks 1 to 8. Two more lists are built by merging
 * these, one of all joystick codes and one of keys excluded from gameplay, and GetJoystickKeyCodes
 * picks the button list for a joystick number. Static initializers run in textual order, so the
 * merged lists must stay below every array they read, or they would see null.
 */
using System.Linq;
using Assets.Scripts.Extensions;
using UnityEngine;

public static class InputParameters
{
    /// <summary>
    /// JoystickButton0 here also sits in AnyJoystickKeyCodes, so one joystick press can match both
    /// an action list and the joystick lists.
    /// </summary>
    public static readonly KeyCode[] ConfirmActionKeyCodes = new []
    {
        KeyCode.KeypadEnter,
        KeyCode.Return,
        KeyCode.JoystickButton0
    };

    /// <summary>
    /// Escape, or button 1 of any joystick, which again overlaps AnyJoystickKeyCodes.
    /// </summary>
    public static readonly KeyCode[] CancelActionKeyCodes = new[]
    {
        KeyCode.Escape,
        KeyCode.JoystickButton1
    };

    /// <summary>
    /// Tab and O appear in none of the arrays passed to the DisallowedGameplayKeys merge;
    /// JoystickButton7 does, through AnyJoystickKeyCodes inside CombinedJoysticKeyCodes.
    /// </summary>
    public static readonly KeyCode[] OptionsActionKeyCodes = new[]
    {
        KeyCode.Tab,
        KeyCode.O,
        KeyCode.JoystickButton7
    };

    /// <summary>
    /// As with options, Insert and C are outside the arrays merged into DisallowedGameplayKeys,
    /// while JoystickButton2 enters through the joystick lists.
    /// </summary>
    public static readonly KeyCode[] CreateProfileActionKeyCodes = new[]
    {
        KeyCode.Insert,
        KeyCode.C,
        KeyCode.JoystickButton2
    };

    /// <summary>
    /// Delete and D likewise stay outside that merge; JoystickButton3 is inside it.
    /// </summary>
    public static readonly KeyCode[] DeleteProfileActionKeyCodes = new[]
    {
        KeyCode.Delete,
        KeyCode.D,
        KeyCode.JoystickButton3
    };

    /// <summary>
    /// 19 entries: F1 to F15 followed by Print, ScrollLock, Pause and Numlock, all passed to the
    /// DisallowedGameplayKeys merge.
    /// </summary>
    public static readonly KeyCode[] FunctionKeyCodes = new[]
    {
        KeyCode.F1,
        KeyCode.F2,
        KeyCode.F3,
        KeyCode.F4,
        KeyCode.F5,
        KeyCode.F6,
        KeyCode.F7,
        KeyCode.F8,
        KeyCode.F9,
        KeyCode.F10,
        KeyCode.F11,
        KeyCode.F12,
        KeyCode.F13,
        KeyCode.F14,
        KeyCode.F15,
        KeyCode.Print,
        KeyCode.ScrollLock,
        KeyCode.Pause,
        KeyCode.Numlock
    };

    /// <summary>
    /// Unity reports mouse buttons as KeyCodes too, so Mouse0 to Mouse6 (7 entries) can sit in the
    /// same lists as keyboard keys.
    /// </summary>
    public static readonly KeyCode[] MouseButtonsKeyCodes = new[]
    {
        KeyCode.Mouse0,
        KeyCode.Mouse1,
        KeyCode.Mouse2,
        KeyCode.Mouse3,
        KeyCode.Mouse4,
        KeyCode.Mouse5,
        KeyCode.Mouse6
    };

    /// <summary>
    /// In Unity, JoystickButtonN means button N on any connected joystick; this array holds buttons
    /// 0 to 19, 20 entries, with the index equal to the button number.
    /// </summary>
    public static readonly KeyCode[] AnyJoystickKeyCodes = new[]
    {
        KeyCode.JoystickButton0 ,
        KeyCode.JoystickButton1 ,
        KeyCode.JoystickButton2 ,
        KeyCode.JoystickButton3 ,
        KeyCode.JoystickButton4 ,
        KeyCode.JoystickButton5 ,
        KeyCode.JoystickButton6 ,
        KeyCode.JoystickButton7 ,
        KeyCode.JoystickButton8 ,
        KeyCode.JoystickButton9 ,
        KeyCode.JoystickButton10 ,
        KeyCode.JoystickButton11 ,
        KeyCode.JoystickButton12 ,
        KeyCode.JoystickButton13 ,
        KeyCode.JoystickButton14 ,
        KeyCode.JoystickButton15 ,
        KeyCode.JoystickButton16 ,
        KeyCode.JoystickButton17 ,
        KeyCode.JoystickButton18 ,
        KeyCode.JoystickButton19,
    };

    /// <summary>
    /// Buttons 0 to 19 of joystick 1 only, in the same index order as AnyJoystickKeyCodes, so index
    /// k means button k in every joystick array; the arrays for joysticks 2 to 8 follow the same
    /// pattern.
    /// </summary>
    public static readonly KeyCode[] Joystick1KeyCodes = new[]
    {
        KeyCode.Joystick1Button0, 
        KeyCode.Joystick1Button1, 
        KeyCode.Joystick1Button2, 
        KeyCode.Joystick1Button3, 
        KeyCode.Joystick1Button4, 
        KeyCode.Joystick1Button5, 
        KeyCode.Joystick1Button6, 
        KeyCode.Joystick1Button7, 
        KeyCode.Joystick1Button8, 
        KeyCode.Joystick1Button9, 
        KeyCode.Joystick1Button10,
        KeyCode.Joystick1Button11,
        KeyCode.Joystick1Button12,
        KeyCode.Joystick1Button13,
        KeyCode.Joystick1Button14,
        KeyCode.Joystick1Button15,
        KeyCode.Joystick1Button16,
        KeyCode.Joystick1Button17,
        KeyCode.Joystick1Button18,
        KeyCode.Joystick1Button19,
    };

    public static readonly KeyCode[] Joystick2KeyCodes = new[]
    {
        KeyCode.Joystick2Button0, 
        KeyCode.Joystick2Button1, 
        KeyCode.Joystick2Button2, 
        KeyCode.Joystick2Button3, 
        KeyCode.Joystick2Button4, 
        KeyCode.Joystick2Button5, 
        KeyCode.Joystick2Button6, 
        KeyCode.Joystick2Button7, 
        KeyCode.Joystick2Button8, 
        KeyCode.Joystick2Button9, 
        KeyCode.Joystick2Button10,
        KeyCode.Joystick2Button11,
        KeyCode.Joystick2Button12,
        KeyCode.Joystick2Button13,
        KeyCode.Joystick2Button14,
        KeyCode.Joystick2Button15,
        KeyCode.Joystick2Button16,
        KeyCode.Joystick2Button17,
        KeyCode.Joystick2Button18,
        KeyCode.Joystick2Button19,
    };

    public static readonly KeyCode[] Joystick3KeyCodes = new[]
    {
        KeyCode.Joystick3Button0, 
        KeyCode.Joystick3Button1, 
        KeyCode.Joystick3Button2, 
        KeyCode.Joystick3Button3, 
        KeyCode.Joystick3Button4, 
        KeyCode.Joystick3Button5, 
        KeyCode.Joystick3Button6, 
        KeyCode.Joystick3Button7, 
        KeyCode.Joystick3Button8, 
        KeyCode.Joystick3Button9, 
        KeyCode.Joystick3Button10,
        KeyCode.Joystick3Button11,
        KeyCode.Joystick3Button12,
        KeyCode.Joystick3Button13,
        KeyCode.Joystick3Button14,
        KeyCode.Joystick3Button15,
        KeyCode.Joystick3Button16,
        KeyCode.Joystick3Button17,
        KeyCode.Joystick3Button18,
        KeyCode.Joystick3Button19,
    };

    public static readonly KeyCode[] Joystick4KeyCodes = new[]
    {
        KeyCode.Joystick4Button0, 
        KeyCode.Joystick4Button1, 
        KeyCode.Joystick4Button2, 
        KeyCode.Joystick4Button3, 
        KeyCode.Joystick4Button4, 
        KeyCode.Joystick4Button5, 
        KeyCode.Joystick4Button6, 
        KeyCode.Joystick4Button7, 
        KeyCode.Joystick4Button8, 
        KeyCode.Joystick4Button9, 
        KeyCode.Joystick4Button10,
        KeyCode.Joystick4Button11,
        KeyCode.Joystick4Button12,
        KeyCode.Joystick4Button13,
        KeyCode.Joystick4Button14,
        KeyCode.Joystick4Button15,
        KeyCode.Joystick4Button16,
        KeyCode.Joystick4Button17,
        KeyCode.Joystick4Button18,
        KeyCode.Joystick4Button19,
    };

    public static readonly KeyCode[] Joystick5KeyCodes = new[]
    {
        KeyCode.Joystick5Button0, 
        KeyCode.Joystick5Button1, 
        KeyCode.Joystick5Button2, 
        KeyCode.Joystick5Button3, 
        KeyCode.Joystick5Button4, 
        KeyCode.Joystick5Button5, 
        KeyCode.Joystick5Button6, 
        KeyCode.Joystick5Button7, 
        KeyCode.Joystick5Button8, 
        KeyCode.Joystick5Button9, 
        KeyCode.Joystick5Button10,
        KeyCode.Joystick5Button11,
        KeyCode.Joystick5Button12,
        KeyCode.Joystick5Button13,
        KeyCode.Joystick5Button14,
        KeyCode.Joystick5Button15,
        KeyCode.Joystick5Button16,
        KeyCode.Joystick5Button17,
        KeyCode.Joystick5Button18,
        KeyCode.Joystick5Button19,
    };

    public static readonly KeyCode[] Joystick6KeyCodes = new[]
    {
        KeyCode.Joystick6Button0, 
        KeyCode.Joystick6Button1, 
        KeyCode.Joystick6Button2, 
        KeyCode.Joystick6Button3, 
        KeyCode.Joystick6Button4, 
        KeyCode.Joystick6Button5, 
        KeyCode.Joystick6Button6, 
        KeyCode.Joystick6Button7, 
        KeyCode.Joystick6Button8, 
        KeyCode.Joystick6Button9, 
        KeyCode.Joystick6Button10,
        KeyCode.Joystick6Button11,
        KeyCode.Joystick6Button12,
        KeyCode.Joystick6Button13,
        KeyCode.Joystick6Button14,
        KeyCode.Joystick6Button15,
        KeyCode.Joystick6Button16,
        KeyCode.Joystick6Button17,
        KeyCode.Joystick6Button18,
        KeyCode.Joystick6Button19,
    };

    public static readonly KeyCode[] Joystick7KeyCodes = new[]
    {
        KeyCode.Joystick7Button0, 
        KeyCode.Joystick7Button1, 
        KeyCode.Joystick7Button2, 
        KeyCode.Joystick7Button3, 
        KeyCode.Joystick7Button4, 
        KeyCode.Joystick7Button5, 
        KeyCode.Joystick7Button6, 
        KeyCode.Joystick7Button7, 
        KeyCode.Joystick7Button8, 
        KeyCode.Joystick7Button9, 
        KeyCode.Joystick7Button10,
        KeyCode.Joystick7Button11,
        KeyCode.Joystick7Button12,
        KeyCode.Joystick7Button13,
        KeyCode.Joystick7Button14,
        KeyCode.Joystick7Button15,
        KeyCode.Joystick7Button16,
        KeyCode.Joystick7Button17,
        KeyCode.Joystick7Button18,
        KeyCode.Joystick7Button19,
    };

    /// <summary>
    /// Joystick 8 is the highest number with its own list; GetJoystickKeyCodes sends any higher id
    /// to the any-joystick list.
    /// </summary>
    public static readonly KeyCode[] Joystick8KeyCodes = new[]
    {
        KeyCode.Joystick8Button0, 
        KeyCode.Joystick8Button1, 
        KeyCode.Joystick8Button2, 
        KeyCode.Joystick8Button3, 
        KeyCode.Joystick8Button4, 
        KeyCode.Joystick8Button5, 
        KeyCode.Joystick8Button6, 
        KeyCode.Joystick8Button7, 
        KeyCode.Joystick8Button8, 
        KeyCode.Joystick8Button9, 
        KeyCode.Joystick8Button10,
        KeyCode.Joystick8Button11,
        KeyCode.Joystick8Button12,
        KeyCode.Joystick8Button13,
        KeyCode.Joystick8Button14,
        KeyCode.Joystick8Button15,
        KeyCode.Joystick8Button16,
        KeyCode.Joystick8Button17,
        KeyCode.Joystick8Button18,
        KeyCode.Joystick8Button19,
    };

    /// <summary>
    /// Joins every joystick code: the any-joystick buttons first, then joysticks 1 to 8 in order.
    /// The result is typed KeyCode[], which LINQ's Concat (returning IEnumerable) could not supply,
    /// so this call binds to a Concat extension that takes an array of arrays.
    /// </summary>
    public static readonly KeyCode[] CombinedJoysticKeyCodes = AnyJoystickKeyCodes.Concat(new[]
    {
        Joystick1KeyCodes,
        Joystick2KeyCodes,
        Joystick3KeyCodes,
        Joystick4KeyCodes,
        Joystick5KeyCodes,
        Joystick6KeyCodes,
        Joystick7KeyCodes,
        Joystick8KeyCodes
    });

    /// <summary>
    /// Called on ConfirmActionKeyCodes, which is also the first array passed; the other arrays
    /// passed are cancel, function, mouse and every joystick code. Because it reads
    /// CombinedJoysticKeyCodes, it must stay declared after that field.
    /// </summary>
    public static readonly KeyCode[] DisallowedGameplayKeys = ConfirmActionKeyCodes.Concat(new[]
    {
        ConfirmActionKeyCodes,
        CancelActionKeyCodes,
        FunctionKeyCodes,
        MouseButtonsKeyCodes,
        CombinedJoysticKeyCodes
    });

    /// <summary>
    /// Ids 1 to 8 return that joystick's own button list; any other id, including 0, negatives and
    /// 9 or more, falls back to AnyJoystickKeyCodes. The returned array is the shared static
    /// instance, so a caller that writes into it changes the bindings for every later reader.
    /// </summary>
    public static KeyCode[] GetJoystickKeyCodes(int joystickId)
    {
        switch (joystickId)
        {
            case 1: return Joystick1KeyCodes;
            case 2: return Joystick2KeyCodes;
            case 3: return Joystick3KeyCodes;
            case 4: return Joystick4KeyCodes;
            case 5: return Joystick5KeyCodes;
            case 6: return Joystick6KeyCodes;
            case 7: return Joystick7KeyCodes;
            case 8: return Joystick8KeyCodes;
            default: return AnyJoystickKeyCodes;
        }
    }
}
