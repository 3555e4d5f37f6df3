/*
 * Builds the gameplay scene's managers and tile prefabs in code. Each manager is made as a prefab,
 * given its components and field values, and then instantiated. The tile prefabs are not
 * instantiated here: they go to WorldPresentationManager in a table that pairs each TileType with
 * its prefab. Every audio field gets one blank clip named after its use, so the clip names alone
 * show which sound played. Build must run before a world is shown, because Program uses
 * WorldPresentationManager.Instance right after calling it.
 */
using Assets.Scripts.Enumerators;
using Assets.Scripts.Models;
using UnityEngine;

/// <summary>
/// Unity's part: what the GameplayScene file and its prefabs hold, built in code. Audio clips are
/// blank clips named after their use.
/// </summary>
public static class GameplayScene
{
    public static void Build()
    {
        Host.SetActiveScene("GameplayScene");

        GameObject audio = Host.CreatePrefab("AudioManager");
        // The AudioSource is added before the manager. Cloning keeps component order and waking
        // follows that order, so on the instance the source is woken first.
        audio.AddComponent<AudioSource>();
        // There is one entry per ActionSoundType, and each gets a one-clip array named by the enum
        // value, such as RobotJumpIn.
        Host.SetField(audio.AddComponent<AudioManager>(), "_actionSounds", new[]
        {
            ActionSound(ActionSoundType.RobotJumpIn),
            ActionSound(ActionSoundType.EndGameParticles)
        });
        // The prefab itself is never woken; only the clone gets Awake, after its serialized fields
        // are copied, so every field must be set before this call.
        Object.Instantiate(audio);

        GameObject music = Host.CreatePrefab("MusicManager");
        AudioSource musicSource = music.AddComponent<AudioSource>();
        musicSource.clip = Clip("Music");
        // The music clip repeats instead of stopping after one play.
        musicSource.loop = true;
        music.AddComponent<MusicManager>();
        Object.Instantiate(music);

        GameObject animations = Host.CreatePrefab("AnimationsManager");
        AnimationsManager animationsManager = animations.AddComponent<AnimationsManager>();
        // These are base speeds. AnimationsManager multiplies them by
        // GameSettings.AnimationSpeedMultiplier on every read, so 8 reads as 16 at a multiplier of
        // 2.
        Host.SetField(animationsManager, "_robotHandMoveAnimationSpeed", 8f);
        Host.SetField(animationsManager, "_tilesMoveAnimationSpeed", 6f);
        Object.Instantiate(animations);

        GameObject presentation = Host.CreatePrefab("WorldPresentationManager");
        // There is one entry for each of the five TileType values; the prefabs stay unwoken until
        // something clones them.
        Host.SetField(presentation.AddComponent<WorldPresentationManager>(), "_tilePrefabs", new[]
        {
            TilePrefab(TileType.Player, Robot()),
            TilePrefab(TileType.Wall, Tile<TileBehaviourBase>("Wall")),
            TilePrefab(TileType.Box, Tile<TileBehaviourBase>("Box")),
            TilePrefab(TileType.Exit, Exit()),
            TilePrefab(TileType.HandBreaker, HandBreaker())
        });
        Object.Instantiate(presentation);
    }

    private static GameObject Robot()
    {
        GameObject robot = Host.CreatePrefab("Player");
        // Visual holds the robot's Animator and Body sprite, apart from the root that carries
        // RobotBehaviour.
        GameObject visual = Host.CreatePrefab("Visual", robot);
        Host.CreatePrefab("Body", visual).AddComponent<SpriteRenderer>();
        GameObject particles = Host.CreatePrefab("EndgameParticles", robot);
        // The particles start inactive, so waking skips them. Program later finds them by this
        // exact name to report whether a winning move switched them on.
        particles.SetActive(false);
        // The robot gets its own Hand child, built the same way as the HandBreaker's.
        Hand(robot);
        GameObject armLine = Host.CreatePrefab("ArmLine", robot);
        armLine.AddComponent<LineRenderer>();
        armLine.AddComponent<ArmLineRenderer>();

        // RobotBehaviour must derive from TileBehaviourBase, since SetSounds takes one; its clips
        // get the Robot prefix, as in RobotGrab.
        RobotBehaviour behaviour = robot.AddComponent<RobotBehaviour>();
        behaviour.RobotAnimator = visual.AddComponent<Animator>();
        // These fields point at the prefab's own children. When the prefab is cloned,
        // engine-object references found in the clone map are redirected to the clone's matching
        // children.
        Host.SetField(behaviour, "RobotVisualGameObject", visual);
        Host.SetField(behaviour, "_maskContainer", Host.CreatePrefab("Mask", robot));
        Host.SetField(behaviour, "EndgameParticles", particles);
        Host.SetField(behaviour, "OneWaySlowFactor", 0.5f);
        Host.SetField(behaviour, "OneWayPassAudioClip", Clips("OneWayPass"));
        SetSounds(behaviour, "Robot");
        return robot;
    }

    private static GameObject Exit()
    {
        // This gives the clips ExitGrab, ExitLetGo, ExitMove and ExitHit.
        GameObject exit = Tile<TileBehaviourExit>("Exit");
        // Program finds this child by the name KeyPass after a winning move, so the name must
        // stay.
        Host.SetField(exit.GetComponent<TileBehaviourExit>(), "_keypass", Host.CreatePrefab("KeyPass", exit));
        return exit;
    }

    private static GameObject HandBreaker()
    {
        GameObject breaker = Tile<TileBehaviourHandBreaker>("HandBreaker");
        TileBehaviourHandBreaker behaviour = breaker.GetComponent<TileBehaviourHandBreaker>();
        breaker.AddComponent<Animator>();
        // There is one door child per side, in the same U R D L order as Program's move letters.
        // The field names come out as _doorsUp, _doorsRight, _doorsDown and _doorsLeft.
        foreach (string side in new[] { "Up", "Right", "Down", "Left" })
        {
            Host.SetField(behaviour, "_doors" + side, Host.CreatePrefab("Door" + side, breaker));
        }
        Hand(breaker);
        Host.SetField(behaviour, "ActivationDelay", 0.2f);
        Host.SetField(behaviour, "ActivationClip", Clips("HandBreakerActivate"));
        Host.SetField(behaviour, "IdleAudioClip", Clip("HandBreakerIdle"));
        return breaker;
    }

    /// <summary>
    /// The name serves both as the object name and as the clip prefix, so for Box the clips are
    /// BoxGrab, BoxLetGo, BoxMove and BoxHit.
    /// </summary>
    private static GameObject Tile<T>(string name) where T : TileBehaviourBase, new()
    {
        GameObject tile = Host.CreatePrefab(name);
        tile.AddComponent<SpriteRenderer>();
        SetSounds(tile.AddComponent<T>(), name);
        return tile;
    }

    /// <summary>
    /// A hand that the arm extends: an animator and a hidden hand sprite.
    /// </summary>
    private static void Hand(GameObject parent)
    {
        GameObject hand = Host.CreatePrefab("Hand", parent);
        hand.AddComponent<Animator>();
        RobotHandBehaviour handBehaviour = hand.AddComponent<RobotHandBehaviour>();
        Host.SetField(handBehaviour, "_armMoveLoopAudioClips", Clips("ArmExtend"));
        Host.SetField(handBehaviour, "_armReturnLoopAudioClips", Clips("ArmReturn"));
        // The hand sprite's renderer is disabled from the start.
        Host.CreatePrefab("HandSprite", hand).AddComponent<SpriteRenderer>().enabled = false;
    }

    /// <summary>
    /// These four clip fields are filled from the name prefix for every tile behaviour, the robot's
    /// included.
    /// </summary>
    private static void SetSounds(TileBehaviourBase tileBehaviour, string name)
    {
        Host.SetField(tileBehaviour, "GrabAudioClip", Clips(name + "Grab"));
        Host.SetField(tileBehaviour, "LetGoClip", Clips(name + "LetGo"));
        Host.SetField(tileBehaviour, "MovingLoopAudioClip", Clips(name + "Move"));
        Host.SetField(tileBehaviour, "DefaultCollisionAudio", Clips(name + "Hit"));
    }

    private static WorldPresentationManager.TilePrefabData TilePrefab(TileType tileType, GameObject prefab)
    {
        return new WorldPresentationManager.TilePrefabData { TileType = tileType, Prefab = prefab };
    }

    private static AudioManager.ActionSoundData ActionSound(ActionSoundType soundType)
    {
        // The clip name is the enum value's ToString, so renaming an ActionSoundType member
        // changes the name that gets printed.
        return new AudioManager.ActionSoundData { SoundType = soundType, AudioClips = Clips(soundType.ToString()) };
    }

    private static AudioClip[] Clips(string name)
    {
        return new[] { Clip(name) };
    }

    private static AudioClip Clip(string name)
    {
        // Each call makes a new clip, so two fields with the same clip name still hold separate
        // clip objects.
        return new AudioClip { name = name };
    }
}
