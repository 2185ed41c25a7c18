/*
 * Drives the options screens, which have five panels: main buttons, options menu, graphics, audio
 * and other. Each panel has an Animator whose IsVisible bool shows or hides it, and a
 * UIGroupNavigation that takes input focus. Each Show method makes one panel visible and hides and
 * deactivates the other four. InitializeSettings copies GameSettings.Current into the option lists
 * as indexes. The three Apply methods turn the selected indexes back into settings, apply that
 * group and save it, so both directions must use matching mappings.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Rewired;
using UnityEngine.EventSystems;

public class OptionsManager : MonoBehaviour
{
    [SerializeField]
    private Animator MainButtons;
    [SerializeField]
    private Animator OptionsMenu;
    [SerializeField]
    private Animator GraphicsOptions;
    [SerializeField]
    private Animator AudioOptions;
    [SerializeField]
    private Animator OtherOptions;

    [SerializeField]
    private ScreenModeSelector ScreenMode;
    [SerializeField]
    private ResolutionSelector Resolution;
    [SerializeField]
    private OptionsList VSync;
    [SerializeField]
    private OptionsList AntiAliasing;
    [SerializeField]
    private OptionsList TextureQuality;
    [SerializeField]
    private OptionsList EffectsQuality;
    [SerializeField]
    private OptionsList AberrationEffect;
    [SerializeField]
    private OptionsList SFXVolume;
    [SerializeField]
    private OptionsList MusicVolume;
    [SerializeField]
    private OptionsList CutsceneVolume;
    [SerializeField]
    private OptionsList Language;
    [SerializeField]
    private OptionsList Gamepad;
    [SerializeField]
    private OptionsList Vibration;

    /// <summary>
    /// This hash is computed once, and every panel Animator uses the same bool to show or hide.
    /// </summary>
    private static int IsVisibleParam = Animator.StringToHash("IsVisible");

    /// <summary>
    /// This parameterless form also gives the main buttons input focus.
    /// </summary>
    public void ShowMainButtons() { ShowMainButtons(true); }
    public void ShowMainButtons(bool activate)
    {
        MainButtons.SetBool(IsVisibleParam, true);
        // With activate set to false, the main buttons become visible without taking navigation,
        // which is how OnEnable uses it.
        if (activate) { MainButtons.GetComponent<UIGroupNavigation>().Activate(true); }
        OptionsMenu.SetBool(IsVisibleParam, false);
        OptionsMenu.GetComponent<UIGroupNavigation>().Deactivate();
        GraphicsOptions.SetBool(IsVisibleParam, false);
        GraphicsOptions.GetComponent<UIGroupNavigation>().Deactivate();
        AudioOptions.SetBool(IsVisibleParam, false);
        AudioOptions.GetComponent<UIGroupNavigation>().Deactivate();
        OtherOptions.SetBool(IsVisibleParam, false);
        OtherOptions.GetComponent<UIGroupNavigation>().Deactivate();
    }
	public void ShowOptionsMenu()
	{
        // The current settings are reloaded into the lists before the panel appears, so edits that
        // were never applied are replaced each time this opens.
        InitializeSettings();

		MainButtons.SetBool(IsVisibleParam, false);
        MainButtons.GetComponent<UIGroupNavigation>().Deactivate();
        OptionsMenu.SetBool(IsVisibleParam, true);
        OptionsMenu.GetComponent<UIGroupNavigation>().Activate(true);
        GraphicsOptions.SetBool(IsVisibleParam, false);
        GraphicsOptions.GetComponent<UIGroupNavigation>().Deactivate();
        AudioOptions.SetBool(IsVisibleParam, false);
        AudioOptions.GetComponent<UIGroupNavigation>().Deactivate();
        OtherOptions.SetBool(IsVisibleParam, false);
        OtherOptions.GetComponent<UIGroupNavigation>().Deactivate();
	}
	public void ShowGraphicsOptions()
	{
        InitializeSettings();

        MainButtons.SetBool(IsVisibleParam, false);
        MainButtons.GetComponent<UIGroupNavigation>().Deactivate();
        OptionsMenu.SetBool(IsVisibleParam, false);
        OptionsMenu.GetComponent<UIGroupNavigation>().Deactivate();
        GraphicsOptions.SetBool(IsVisibleParam, true);
        GraphicsOptions.GetComponent<UIGroupNavigation>().Activate(true);
        AudioOptions.SetBool(IsVisibleParam, false);
        AudioOptions.GetComponent<UIGroupNavigation>().Deactivate();
        OtherOptions.SetBool(IsVisibleParam, false);
        OtherOptions.GetComponent<UIGroupNavigation>().Deactivate();
	}
	/// <summary>
	/// Unlike the options menu and graphics panels, this does not call InitializeSettings. The
	/// audio lists keep the values from the last InitializeSettings call or from later edits.
	/// </summary>
	public void ShowAudioOptions()
	{
        MainButtons.SetBool(IsVisibleParam, false);
        MainButtons.GetComponent<UIGroupNavigation>().Deactivate();
        OptionsMenu.SetBool(IsVisibleParam, false);
        OptionsMenu.GetComponent<UIGroupNavigation>().Deactivate();
        GraphicsOptions.SetBool(IsVisibleParam, false);
        GraphicsOptions.GetComponent<UIGroupNavigation>().Deactivate();
        AudioOptions.SetBool(IsVisibleParam, true);
        AudioOptions.GetComponent<UIGroupNavigation>().Activate(true);
        OtherOptions.SetBool(IsVisibleParam, false);
        OtherOptions.GetComponent<UIGroupNavigation>().Deactivate();
	}
    /// <summary>
    /// This also skips InitializeSettings. The language list is filled only there, so that method
    /// must have run earlier for the list to have entries.
    /// </summary>
    public void ShowOtherOptions()
    {
        MainButtons.SetBool(IsVisibleParam, false);
        MainButtons.GetComponent<UIGroupNavigation>().Deactivate();
        OptionsMenu.SetBool(IsVisibleParam, false);
        OptionsMenu.GetComponent<UIGroupNavigation>().Deactivate();
        GraphicsOptions.SetBool(IsVisibleParam, false);
        GraphicsOptions.GetComponent<UIGroupNavigation>().Deactivate();
        AudioOptions.SetBool(IsVisibleParam, false);
        AudioOptions.GetComponent<UIGroupNavigation>().Deactivate();
        OtherOptions.SetBool(IsVisibleParam, true);
        OtherOptions.GetComponent<UIGroupNavigation>().Activate(true);
    }
    /// <summary>
    /// Copies the graphics selections into GameSettings.Current, applies them and saves. Each index
    /// mapping here must mirror the one in InitializeSettings.
    /// </summary>
    public void ApplyGraphicsOptions()
    {
        // Resolution and screen mode are written only in a built player. In the editor, the stored
        // values are left unchanged.
        if (!Application.isEditor)
        {
            GameSettings.Current.Width = Resolution.SelectedResolution.width;
            GameSettings.Current.Height = Resolution.SelectedResolution.height;
            GameSettings.Current.IsFullScreen = ScreenMode.SelectedFullScreenMode;
        }

        // Two-entry toggle lists use index 1 for on and index 0 for off.
        GameSettings.Current.VSync = (VSync.CurrentIndex == 1);
        GameSettings.Current.AntiAliasing = GetAntialiasingValue(AntiAliasing.CurrentIndex);
        if (TextureQuality != null)
        {
            // The texture index is inverted into an LOD: index 0 gives LOD 1 and index 1 gives LOD
            // 0. This list is optional and is skipped when not assigned.
            GameSettings.Current.TextureLOD = 1 - TextureQuality.CurrentIndex;
        }
        // Effects quality is stored as the raw list index, with no mapping.
        GameSettings.Current.FXQuality = EffectsQuality.CurrentIndex;
        GameSettings.Current.AberrationEffect = (AberrationEffect.CurrentIndex == 1);

        GameSettings.Current.ApplyGraphicsOptions();
		GameSettings.Current.Save ();
    }
    public void ApplyAudioOptions()
    {
        // Volume lists step in tenths: index 7 gives 0.7. Covering the range 0 to 1 therefore
        // takes eleven entries, indexes 0 to 10.
        GameSettings.Current.SFXVolume = (SFXVolume.CurrentIndex / 10f);
        GameSettings.Current.MusicVolume = (MusicVolume.CurrentIndex / 10f);
        GameSettings.Current.CutscenesVolume = (CutsceneVolume.CurrentIndex / 10f);

        GameSettings.Current.ApplyAudioOptions();
		GameSettings.Current.Save ();
    }
    public void ApplyOtherOptions()
    {
        // The language list is filled in the same order as TextDatabase.Instance.Languages, so the
        // selected index picks the matching language.
        var lang = TextDatabase.Instance.Languages[Language.CurrentIndex];
        GameSettings.Current.Language = lang;
        GameSettings.Current.Vibration = (Vibration.CurrentIndex == 1);
        // The gamepad list is optional; when it is not assigned, the stored gamepad setting is
        // kept.
        if (Gamepad != null)
        {
            GameSettings.Current.GamepadInput = (Gamepad.CurrentIndex == 1);
        }

        GameSettings.Current.ApplyOtherOptions();
		GameSettings.Current.Save ();
    }

	/// <summary>
	/// Each enable returns to the main buttons with all option panels hidden, without activating
	/// navigation.
	/// </summary>
	void OnEnable()
	{
		ShowMainButtons(false);
	}
	/// <summary>
	/// Pushes GameSettings.Current into every list, which is the reverse of the three Apply
	/// methods.
	/// </summary>
	void InitializeSettings()
    {
        // The resolution list is rebuilt before a selection is made, so its indexes line up with
        // Screen.resolutions.
        Resolution.InitializeResolutions();
        Resolution.SetResolution(GameSettings.Current.Width, GameSettings.Current.Height);

        VSync.CurrentIndex = GameSettings.Current.VSync ? 1 : 0;
        AntiAliasing.CurrentIndex = GetAntialiasingIndex(GameSettings.Current.AntiAliasing);
        if (TextureQuality != null)
        {
            TextureQuality.CurrentIndex = 1 - GameSettings.Current.TextureLOD;
        }
        EffectsQuality.CurrentIndex = GameSettings.Current.FXQuality;
        AberrationEffect.CurrentIndex = GameSettings.Current.AberrationEffect ? 1 : 0;

        // Volumes scale back to tenths: a volume of 0.5 becomes index 5, and the int cast drops
        // any fraction.
        SFXVolume.CurrentIndex = (int)(GameSettings.Current.SFXVolume * 10);
        MusicVolume.CurrentIndex = (int)(GameSettings.Current.MusicVolume * 10);
        CutsceneVolume.CurrentIndex = (int)(GameSettings.Current.CutscenesVolume * 10);

        // The list is cleared and refilled with localized names on every call, so repeated calls
        // do not add duplicate entries.
        Language.Clear();
		for ( int i = 0; i < TextDatabase.Instance.Languages.Length; ++i )
        {
			var language = TextDatabase.Instance.Languages[i];
			var name = TextDatabase.GetLocalizedLanguageName( language );
            Language.AddItem(name);
        }
        // Selects the entry for the saved language using the database's own index lookup, which
        // matches the fill order above.
        Language.CurrentIndex = TextDatabase.Instance.GetLanguageIndex(GameSettings.Current.Language);

        if (Gamepad != null)
        {
            Gamepad.CurrentIndex = GameSettings.Current.GamepadInput ? 1 : 0;
        }
        Vibration.CurrentIndex = GameSettings.Current.Vibration ? 1 : 0;
    }

    /// <summary>
    /// Maps a list index to the stored antialiasing value: 0→0, 1→2, 2→4, 3→8. Any other index
    /// falls back to 0.
    /// </summary>
    private int GetAntialiasingValue(int index)
    {
        switch (index)
        {
            case 0: return 0;
            case 1: return 2;
            case 2: return 4;
            case 3: return 8;
            default: return 0;
        }
    }
    /// <summary>
    /// Reverse of GetAntialiasingValue. An unlisted stored value, such as 6, selects index 0.
    /// </summary>
    private int GetAntialiasingIndex(int value)
    {
        switch (value)
        {
            case 0: return 0;
            case 2: return 1;
            case 4: return 2;
            case 8: return 3;
            default: return 0;
        }
    }
}
