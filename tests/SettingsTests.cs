/*
 * Checks the settings and parameter tables the game reads: which keys gameplay may not bind, how
 * joystick key sets are chosen by id, where the save and localization files live, how sound and
 * speed settings raise events and persist through PlayerPrefs, how a fresh start reloads them, and
 * what each user action costs. The tests share static state (GameSettings, PlayerPrefs, GameData),
 * so some of them set values back before returning.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Loader;
using Assets.Scripts.Enumerators;
using Assets.Scripts.GameState.Persistance;
using Assets.Scripts.LocalizationSystem;
using Assets.Scripts.Options_Scripts;
using Assets.Scripts.Settings;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void DisallowedGameplayKeysHoldEveryKeyGroupAndJoysticksAreChosenById()
    {
        // Every key group must be a subset of the disallowed set; the combined joystick list holds
        // 9 groups of 20 buttons, 180 codes, and its last code, Joystick8Button19, is checked by
        // name.
        var disallowed = new HashSet<KeyCode>(InputParameters.DisallowedGameplayKeys);
        foreach (KeyCode[] group in new[] { InputParameters.ConfirmActionKeyCodes, InputParameters.CancelActionKeyCodes, InputParameters.FunctionKeyCodes, InputParameters.MouseButtonsKeyCodes, InputParameters.CombinedJoysticKeyCodes })
        {
            Assert.Subset(disallowed, new HashSet<KeyCode>(group));
        }
        Assert.Contains(KeyCode.Joystick8Button19, disallowed);
        Assert.Equal(20 * 9, InputParameters.CombinedJoysticKeyCodes.Length);

        // Ids 1 to 8 pick that joystick's own codes with button n at index n, checked at both
        // ends; ids outside that range, such as 0 or 9, give back the very same
        // AnyJoystickKeyCodes array, not a copy.
        Assert.Equal(KeyCode.Joystick1Button0, InputParameters.GetJoystickKeyCodes(1)[0]);
        Assert.Equal(KeyCode.Joystick8Button19, InputParameters.GetJoystickKeyCodes(8)[19]);
        Assert.Same(InputParameters.AnyJoystickKeyCodes, InputParameters.GetJoystickKeyCodes(0));
        Assert.Same(InputParameters.AnyJoystickKeyCodes, InputParameters.GetJoystickKeyCodes(9));
    }

    [Fact]
    public void SavePathsSitUnderPersistentDataAndTilesetTypesListTheEnum()
    {
        Assert.Equal(Application.persistentDataPath + "/Localizations/", LocalizationParameters.LocalizationFolderPath);
        Assert.Equal(Application.persistentDataPath + "/save.bin", GameDataParameters.ProfileSaveFilePath);
        // Assert.Equal compares the arrays element by element, so TilesetTypes must hold the
        // enum's names in Enum.GetNames order.
        Assert.Equal(Enum.GetNames(typeof(TilesetType)), LevelsParameters.TilesetTypes);
    }

    [Fact]
    public void SettingsThatAreSetAreReadBackRaiseTheirEventsAndAreSaved()
    {
        var raised = new List<string>();
        // The handlers record the order in which the three change events fire; they are removed
        // before the asserts, so a failing check leaves no handler on the static events.
        Action sfx = () => raised.Add("sfx"), music = () => raised.Add("music"), speed = () => raised.Add("speed");
        GameSettings.SfxVolumeChanged += sfx;
        GameSettings.MusicVolumeChanged += music;
        GameSettings.AnimationSpeedChanged += speed;

        GameSettings.SfxVolume = 0.25f;
        GameSettings.MusicVolume = 0.5f;
        GameSettings.AnimationSpeedMultiplier = 1.5f;

        GameSettings.SfxVolumeChanged -= sfx;
        GameSettings.MusicVolumeChanged -= music;
        GameSettings.AnimationSpeedChanged -= speed;
        Assert.Equal(new[] { "sfx", "music", "speed" }, raised);
        Assert.Equal(0.25f, GameSettings.SfxVolume);
        Assert.Equal(0.5f, GameSettings.MusicVolume);
        Assert.Equal(1.5f, GameSettings.AnimationSpeedMultiplier);
        Assert.Equal(1.5f, GameSettings.GetRawAnimationSpeedMultiplier());
        // Each setter also stores its value under its own PlayerPrefs key: SfxVolume, MusicVolume
        // and AnimationSpeed.
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("SfxVolume"));
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("MusicVolume"));
        Assert.Equal(1.5f, PlayerPrefs.GetFloat("AnimationSpeed"));
    }

    [Fact]
    public void ANewStartLoadsTheSavedSettingsAndTakesTheMusicVolumeFromTheMusicManager()
    {
        GameSettings.SfxVolume = 0.3f;
        GameSettings.MusicVolume = 0.4f;
        GameSettings.AnimationSpeedMultiplier = 1.5f;

        // A new start: the game's scripts and the scene loaded afresh, with the engine (and its
        // PlayerPrefs) shared; the MusicManager wakes and its first touch of the settings loads them.
        var newStart = new AssemblyLoadContext("NewStart");
        // The game and scene assemblies are loaded again into a separate AssemblyLoadContext, so
        // their types, statics included, are new copies; an assembly not loaded into that context
        // resolves from the default one, which keeps the engine and its PlayerPrefs shared.
        Assembly game = newStart.LoadFromAssemblyPath(typeof(GameSettings).Assembly.Location);
        newStart.LoadFromAssemblyPath(typeof(GameplayScene).Assembly.Location).GetType("GameplayScene").GetMethod("Build").Invoke(null, null);
        // This GameSettings is the new copy's type, reached only by reflection, so the 0.3, 0.4
        // and 1.5 read from it below can only come from the saved PlayerPrefs.
        Type settings = game.GetType(typeof(GameSettings).FullName);
        // FlattenHierarchy lets GetProperty also find a public static Instance declared on a base
        // class of MusicManager.
        object musicManager = game.GetType("MusicManager").GetProperty("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).GetValue(null);

        Assert.Equal(0.3f, settings.GetProperty("SfxVolume").GetValue(null));
        Assert.Equal(1.5f, settings.GetProperty("AnimationSpeedMultiplier").GetValue(null));
        Assert.Equal(0.4f, settings.GetProperty("MusicVolume").GetValue(null));
        // The music manager heard 0.4, the saved music volume, and PlayerPrefs still holds 0.4
        // afterwards.
        Assert.Equal(0.4f, musicManager.GetType().GetProperty("LastHeardVolume").GetValue(musicManager));
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("MusicVolume"));
        // Setting the speed back to 1 also writes 1 to PlayerPrefs, so the 1.5 stored above does
        // not carry into later tests.
        GameSettings.AnimationSpeedMultiplier = 1f;
    }

    [Fact]
    public void ActionCostsFollowTheProfileAndTheLevel()
    {
        // With no current level, restart and undo cost 1, skipping and the full hint cost nothing,
        // AnyHint costs 5, and completing or selecting a level costs 1.
        Func<UserActionType, int> cost = UserActionCostParameters.GetCostOfAction;
        GameData.CurrentLevelData = null;
        Assert.Equal(1, cost(UserActionType.Restart));
        Assert.Equal(1, cost(UserActionType.UndoMove));
        Assert.Equal(0, cost(UserActionType.SkipLevel));
        Assert.Equal(0, cost(UserActionType.FullHint));
        Assert.Equal(5, cost(UserActionType.AnyHint));
        Assert.Equal(1, cost(UserActionType.LevelCompleted));
        Assert.Equal(1, cost(UserActionType.LevelSelected));

        // With ads disabled in the profile, restart and undo are free; a fresh ProfileData then
        // replaces it, so the flag does not carry into the checks below or into other tests.
        GameData.ProfileData.AdsDisabled = true;
        Assert.Equal(0, cost(UserActionType.Restart));
        Assert.Equal(0, cost(UserActionType.UndoMove));
        GameData.ProfileData = new ProfileData();

        var level = new LevelData();
        // With a level loaded that is neither skipped nor completed, skipping costs 5.
        GameData.CurrentLevelData = level;
        Assert.Equal(5, cost(UserActionType.SkipLevel));
        Assert.Equal(new[] { 5, 5, 5 }, HintCosts(cost));
        // HintsUsed frees the hints already bought, in the order small, medium, full: with 1 used
        // the costs are 0, 5, 5; with 2, 0, 0, 5; with 3, all are 0.
        level.HintsUsed = 1;
        Assert.Equal(new[] { 0, 5, 5 }, HintCosts(cost));
        level.HintsUsed = 2;
        Assert.Equal(new[] { 0, 0, 5 }, HintCosts(cost));
        level.HintsUsed = 3;
        Assert.Equal(new[] { 0, 0, 0 }, HintCosts(cost));

        // A level already skipped, or a new one marked completed, costs nothing to skip.
        level.Skipped = true;
        Assert.Equal(0, cost(UserActionType.SkipLevel));
        GameData.CurrentLevelData = new LevelData { Completed = true };
        Assert.Equal(0, cost(UserActionType.SkipLevel));
    }

    /// <summary>
    /// Costs of the small, medium and full hints, in that order.
    /// </summary>
    private static int[] HintCosts(Func<UserActionType, int> cost)
    {
        return new[] { cost(UserActionType.SmallHint), cost(UserActionType.MediumHint), cost(UserActionType.FullHint) };
    }
}
