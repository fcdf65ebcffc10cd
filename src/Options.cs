/*
 * Holds the sound, music, left-handed and joystick settings in SecurePlayerPrefs behind static
 * properties. Each property falls back to 1 or true when its key is absent, and the bools are
 * stored as their ToString text. SetSound and SetMusic save first and then raise their static
 * events. An instance wires the left-hand button, which flips the setting, raises onLefthanded and
 * redraws the indicator. Awake forces joystick on for web player and Windows editor platforms.
 */
using UnityEngine;

public class Options : MonoBehaviour
{

    private const string SOUND = "OptionsSound";
    private const string MUSIC = "OptionsMusic";
    private const string LEFTHANDED = "OptionLefthanded";
    private const string JOYSTICK = "OptionJoystick";


    public static event System.Action<float> onSoundVolume;
    public static event System.Action<float> onMusicVolume;
    public static event System.Action<bool> onLefthanded;
    public static bool UseNGUI = true;

    public static float sound {
        get {
            return SecurePlayerPrefs.HasKey (SOUND) ? SecurePlayerPrefs.GetFloat (SOUND) : 1;
        }

        set {
            SecurePlayerPrefs.SetFloat (SOUND, value);
        }
    }

    public static float music {
        get {
            return SecurePlayerPrefs.HasKey (MUSIC) ? SecurePlayerPrefs.GetFloat (MUSIC) : 1;
        }

        set {
            SecurePlayerPrefs.SetFloat (MUSIC, value);
        }
    }

    public static bool lefthanded {
        get {
            // The value written is "True" or "False", which bool.Parse reads back; any other
            // stored text makes the getter throw.
            return SecurePlayerPrefs.HasKey (LEFTHANDED) ? bool.Parse (SecurePlayerPrefs.GetString (LEFTHANDED)) : true;
        }

        set {
            SecurePlayerPrefs.SetString (LEFTHANDED, value.ToString ());
        }
    }

    public static bool joystick {
        get {
            return SecurePlayerPrefs.HasKey (JOYSTICK) ? bool.Parse (SecurePlayerPrefs.GetString (JOYSTICK)) : true;
        }

        set {
            SecurePlayerPrefs.SetString (JOYSTICK, value.ToString ());
        }
    }


    /// <summary>
    /// The value is saved before listeners run, so a handler that reads sound already sees
    /// newValue.
    /// </summary>
    public static void SetSound(float newValue)
    {
        sound = newValue;
        
        if (onSoundVolume != null) onSoundVolume(newValue); 
    }

    public static void SetMusic(float newValue)
    {
        music = newValue;
        
        if (onMusicVolume != null) onMusicVolume(newValue); 
    }

    /// <summary>
    /// This flips and saves only; unlike the button handler, it neither raises onLefthanded nor
    /// updates the indicator.
    /// </summary>
    public static void ToggleLeftHanded()
    {
        lefthanded = !lefthanded;
    }

    void Awake()
    {
        if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsEditor) { 
            // The setter persists this, so on these platforms the stored joystick value is true
            // from then on.
            joystick = true;
        }
    }
    void Start ()
    {
        // The indicator is drawn from the saved value before the click handler is attached.
        UpdateToggle ();
        RegisterEvents ();
    }
    
    public UIButtonWelvitor lefthandButton;
    public UIIndicator lefthandToggle;
    public UIButtonWelvitor musicButton;
    public UIIndicator musicToggle;
    public UIButtonWelvitor soundButton;
    public UIIndicator soundToggle;
    

    void RegisterEvents(){
        if(lefthandButton!=null)
            lefthandButton.onClicked+=(UIElement a)=>{
            SoundManager.PlayOncePriority(SoundManager.Clip.Click);
            lefthanded=!lefthanded;
            OnLefthanded();
            UpdateToggle();
        };
    }

    void UpdateToggle(){
        if(lefthandToggle!=null)
            lefthandToggle.ChangeState(lefthanded?0:1);
    }

    void OnLefthanded(){
        if(null!=onLefthanded)onLefthanded(lefthanded);
    } 

}
