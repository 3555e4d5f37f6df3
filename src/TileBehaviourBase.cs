/*
 * Binds a scene object to its logical Tile. Initialize stores the tile and world and subscribes to
 * the tile's events, routing each through GameData.GetTileBehaviour into an overridable hook. For
 * wall tiles it also picks a sprite, and it ends by calling PostInitialize. StartAnimation
 * dispatches an animation type to virtual handlers. The move handler lerps the transform toward
 * the tile's grid coordinates with looping sounds and particles, then resolves a recorded
 * collision and raises AnimationFinished. Grab points and hand hiding come from per-side inspector
 * arrays, and a reset stops a running move and snaps the transform to the tile.
 */
using System;
using System.Collections;
using Assets.Scripts.DataStructure;
using Assets.Scripts.Enumerators;
using Assets.Scripts.Extensions;
using Assets.Scripts.GameStateScripts;
using Assets.Scripts.Models;
using UnityEngine;

public class TileBehaviourBase : MonoBehaviour
{
    [SerializeField]
    protected Renderer _renderer;
    public SpriteRenderer OutlineRenderer;
    
    [Header("--Audio clips--")]
    [SerializeField]
    protected AudioClip[] GrabAudioClip;
    [SerializeField]
    protected AudioClip[] LetGoClip;
    [SerializeField]
    protected AudioClip[] MovingLoopAudioClip;
    [SerializeField]
    protected AudioClip[] ArmReturnWithBoxAudioClips;

    /// <summary>
    /// Looked up through AudioManager.Instance on every access rather than cached.
    /// </summary>
    protected AudioManager AudioManager
    {
        get
        {
            return AudioManager.Instance;
        }
    }

    [Header("--Hand grab positions--")]
    [SerializeField]
    protected Transform[] GrabPositionTransformsNESW;
    [SerializeField]
    protected Boolean[] GrabPositionHideHandNESW;

    [Header("--Collision events data--")]
    [SerializeField]
    protected AudioClip[] DefaultCollisionAudio;
    [SerializeField]
    protected CollisionEventData[] CollisionDataByType;

    /// <summary>
    /// Cleared by OnTileReset so a running movement loop stops on its next frame.
    /// </summary>
    protected bool _canAnimate;

    /// <summary>
    /// Set by Initialize; most members dereference it, so they need Initialize to have run.
    /// </summary>
    [HideInInspector]
    public Tile ConnectedTile;
    private World _world;

    [SerializeField]
    [Range(0, 2f)]
    protected float AnimationSpeedMultiplier = 1f;

    public IntegralVector2 CurrentPosition
    {
        get
        {
            // The object's current position, which lags behind TargetPosition while a move
            // animates.
            return (IntegralVector2) this.transform.position;
        }
    }

    protected IntegralVector2 TargetPosition
    {
        get
        {
            // The logical tile's grid coordinates, where a move animation ends.
            return new IntegralVector2(this.ConnectedTile.X, this.ConnectedTile.Y);
        }
    }

    public Direction GrabbedDirection
    {
        get
        {
            return this.ConnectedTile.GrabbedDirection;
        }
    }

    public Vector3 GrabPosition
    {
        get
        {
            return GetGrabPosition(GrabbedDirection);
        }
    }

    public Transform GrabTransform
    {
        get
        {
            return GetGrabTransform(GrabbedDirection);
        }
    }

    public bool GrabDirectionHideHand
    {
        get { return GetGrabDirectionHideHand(GrabbedDirection); }
    }

    public Tile CollisionTile
    {
        get
        {
            return this.ConnectedTile.CollisionTile;
        }
        set
        {
            this.ConnectedTile.CollisionTile = value;
        }
    }

    /// <summary>
    /// Raised with this behaviour as the argument by the default grab and let-go handlers and at
    /// the end of every movement.
    /// </summary>
    public event Action<TileBehaviourBase> AnimationFinished;

    [SerializeField]
    private GameObject[] _particleSystem;
    /// <summary>
    /// State sent to AnimationsManager when a move starts; subclasses can override it.
    /// </summary>
    protected virtual RobotAnimState RobotPullingAnimationState
    {
        get
        {
            return RobotAnimState.Pulling;
        }
    }
    /// <summary>
    /// Falls back to the first Renderer in the children when none is assigned in the inspector.
    /// </summary>
    protected virtual void Awake()
    {
        if (_renderer == null)
        {
            _renderer = GetComponentInChildren<Renderer>();
        }
    }

    /// <summary>
    /// Unsubscribing here keeps the Tile's events from calling into a destroyed behaviour.
    /// </summary>
    private void OnDestroy()
    {
        UnregisterEvents();
    }

    /// <summary>
    /// Each call adds another set of event subscriptions. PostInitialize runs last, so subclass
    /// setup already sees ConnectedTile and _world.
    /// </summary>
    public void Initialize(Tile tile, World world)
    {
        this.ConnectedTile = tile;
        RegisterEvents();
        this._world = world;

        if (tile.Type == TileType.Wall)
        {
            var wallTexture = SpritesProvider.GetSpriteForWall(tile, world);
            // Names the GameObject after the tile type and the chosen sprite; for example, a
            // sprite named corner gives "Wall - corner".
            name = string.Format("{0} - {1}", ConnectedTile.Type, wallTexture.name);
            SetTexture(wallTexture);
        }

        PostInitialize();
    }

    public void RegisterEvents()
    {
        this.ConnectedTile.TileGrabbed += this.OnTileGrabbedInternal;
        this.ConnectedTile.TilePostGrabbed += this.OnTilePostGrabbedInternal;
        this.ConnectedTile.TileClicked += this.OnTileClickedInternal;
        this.ConnectedTile.TileNotGrabbable += this.OnTileNotGrabbableInternal;
        this.ConnectedTile.TileReset += this.OnTileReset;
    }

    public void UnregisterEvents()
    {
        // Covers a behaviour destroyed before Initialize ever ran.
        if (this.ConnectedTile != null)
        {
            this.ConnectedTile.TileGrabbed -= this.OnTileGrabbedInternal;
            this.ConnectedTile.TilePostGrabbed -= this.OnTilePostGrabbedInternal;
            this.ConnectedTile.TileClicked -= this.OnTileClickedInternal;
            this.ConnectedTile.TileNotGrabbable -= this.OnTileNotGrabbableInternal;
            this.ConnectedTile.TileReset -= this.OnTileReset;
        }
    }

    protected virtual void PostInitialize()
    {
    }

    /// <summary>
    /// Each internal handler maps the Tile passed by the event back to its behaviour through
    /// GameData before calling the protected hook. The grabbed and clicked hooks drop the event's
    /// direction.
    /// </summary>
    private void OnTileGrabbedInternal(Tile tile, Direction direction)
    {
        var behaviour = GameData.GetTileBehaviour(tile);
        this.OnTileGrabbed(behaviour);
    }

    protected virtual void OnTileGrabbed(TileBehaviourBase tileBehaviour)
    {
    }

    private void OnTilePostGrabbedInternal(Tile tile, Direction direction)
    {
        var behaviour = GameData.GetTileBehaviour(tile);
        this.OnTilePostGrabbed(behaviour, direction);
    }

    protected virtual void OnTilePostGrabbed(TileBehaviourBase tileBehaviour, Direction direction)
    {
    }

    private void OnTileClickedInternal(Tile tile)
    {
        var behaviour = GameData.GetTileBehaviour(tile);
        this.OnTileClicked(behaviour);
    }

    protected virtual void OnTileClicked(TileBehaviourBase tileBehaviour)
    {
    }

    private void OnTileNotGrabbableInternal(Tile tile, Direction direction)
    {
        var behaviour = GameData.GetTileBehaviour(tile);
        this.OnTileNotGrabbable(behaviour, direction);
    }

    protected virtual void OnTileNotGrabbable(TileBehaviourBase tileBehaviour, Direction direction)
    {
    }

    /// <summary>
    /// Types without a case return null, as do handlers with nothing to wait on; null means no
    /// coroutine was started.
    /// </summary>
    public Coroutine StartAnimation(TileActionAnimationType animationType)
    {
        switch (animationType)
        {
            case TileActionAnimationType.ArmExtend:
                return OnArmExtend();
            case TileActionAnimationType.ArmReturn:
                return OnArmReturn();
            case TileActionAnimationType.Grabbed:
                return OnGrab();
            case TileActionAnimationType.LetGo:
                return OnLetGo();
            case TileActionAnimationType.Move:
                return OnMove();
        }

        return null;
    }

    protected virtual Coroutine OnArmExtend()
    {
        return null;
    }

    protected virtual Coroutine OnArmReturn()
    {
        return null;
    }

    /// <summary>
    /// The default grab finishes at once: a sound, then AnimationFinished, with no coroutine.
    /// </summary>
    protected virtual Coroutine OnGrab()
    {
        PlaySound(GrabAudioClip);
        CallAnimationFinishedEvent();
        return null;
    }

    protected virtual Coroutine OnLetGo()
    {
        PlaySound(LetGoClip);
        CallAnimationFinishedEvent();
        return null;
    }

    /// <summary>
    /// Switches the robot animation first, then animates from the current position to the tile's
    /// grid coordinates.
    /// </summary>
    protected virtual Coroutine OnMove()
    {
        AnimationsManager.Instance.SwitchRobotAnimationState(RobotPullingAnimationState);

        return StartCoroutine(MovementAnimationCoroutine(CurrentPosition, TargetPosition, this.transform, AnimationsManager.Instance.TilesMoveAnimationSpeed, MovingLoopAudioClip));
    }

    /// <summary>
    /// The recorded collision is consumed here: its type picks the sound, and clearing it keeps the
    /// next move from replaying it.
    /// </summary>
    protected virtual void OnMoveFinished()
    {
        if (CollisionTile != null)
        {
            HandleCollisionHit(CollisionTile.Type);
            ConnectedTile.CollisionTile = null;
        }
    }

    protected virtual void HandleCollisionHit(TileType hitType)
    {
        var collisionData = GetCollisionEventDataForType(hitType);
        if (collisionData != null)
        {
            PlaySound(collisionData.CollisionAudioClips);
        }
        else
        {
            PlaySound(DefaultCollisionAudio);
        }
    }

    /// <summary>
    /// Linear search where the first entry with a matching type wins; null makes HandleCollisionHit
    /// fall back to DefaultCollisionAudio.
    /// </summary>
    protected CollisionEventData GetCollisionEventDataForType(TileType hitType)
    {
        for (int i = 0; i < CollisionDataByType.Length; i++)
        {
            if (CollisionDataByType[i].CollisionTileType == hitType)
            {
                return CollisionDataByType[i];
            }
        }
        return null;
    }

    [Serializable]
    public class CollisionEventData
    {
        public TileType CollisionTileType;
        public AudioClip[] CollisionAudioClips;
    }

    /// <summary>
    /// Moves at a constant rate per unit of distance along one axis. Example: from (2,5) to (2,8)
    /// the difference is (0,3) and the length is 3; with speed 6 and multiplier 1 the step is 2 per
    /// second, so progress reaches 1 after 0.5 s.
    /// </summary>
    protected virtual IEnumerator MovementAnimationCoroutine(Vector2 currentPosition, Vector2 targetPosition, Transform targetTransform, float animationSpeed, AudioClip[] movementClips)
    {
        var animationDimensions = targetPosition - currentPosition;

        var animationLength = Mathf.Abs(animationDimensions.x + animationDimensions.y);

        var newPosition = currentPosition;
        var animationStep = animationSpeed * AnimationSpeedMultiplier / animationLength;

        var animationProgress = 0f;

        this._canAnimate = true;
        // This loop runs for the whole movement alongside the moving loop, and both are stopped
        // after the move.
        var armReturnAudioStopCallback = LoopSound(ArmReturnWithBoxAudioClips);

        float animationSpeedMultiplier;
        Action movementAudioStopCallback;
        // A tile that follows a block leader takes the leader's speed multiplier and moving clips,
        // so the members of a block move at the leader's pace.
        if (ConnectedTile.BlockLeaderTile == null)
        {
            animationSpeedMultiplier = AnimationSpeedMultiplier;
            movementAudioStopCallback = LoopSound(movementClips);
        }
        else
        {
            animationSpeedMultiplier = GameData.GetTileBehaviour(ConnectedTile.BlockLeaderTile).AnimationSpeedMultiplier;
            movementAudioStopCallback = LoopSound(GameData.GetTileBehaviour(ConnectedTile.BlockLeaderTile).MovingLoopAudioClip);
        }
        

        ParticleOn();
        // Ends within 0.005 of the target on both axes, or when a reset clears _canAnimate.
        // Vector2.Lerp clamps progress above 1 to the target, so the last frames land exactly on
        // it.
        while (_canAnimate && ( System.Math.Abs(newPosition.x - targetPosition.x) > 0.005f ||  System.Math.Abs(newPosition.y - targetPosition.y) > 0.005f))
        {
            animationStep = animationSpeed * animationSpeedMultiplier / animationLength;
            // The position is taken before progress advances, so each frame shows the previous
            // frame's progress.
            newPosition = Vector2.Lerp(currentPosition, targetPosition, animationProgress);
            animationProgress += animationStep * Time.deltaTime ;
            targetTransform.position = newPosition;
            yield return null;
        }

        // Particles fade in a separate coroutine so the finish event is not delayed by the wait.
        // The collision sound comes next, before the loops stop and AnimationFinished is raised.
        StartCoroutine(ParticleOffCorutine());

        OnMoveFinished();
        movementAudioStopCallback();
        armReturnAudioStopCallback();
        CallAnimationFinishedEvent();
    }

    private void ParticleOn()
    {
        if (_particleSystem != null)
        {
            for (int i = 0; i < _particleSystem.Length; i++)
            {
                _particleSystem[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Emission stops first and the objects are deactivated 0.8 s later, letting live particles
    /// finish. Each entry must carry a ParticleSystem component.
    /// </summary>
    private IEnumerator ParticleOffCorutine()
    {
        if (_particleSystem != null)
        {
            for (int i = 0; i < _particleSystem.Length; i++)
            {
                _particleSystem[i].GetComponent<ParticleSystem>().Stop();
            }
            yield return new WaitForSeconds(0.8f);
            for (int i = 0; i < _particleSystem.Length; i++)
            {
                _particleSystem[i].SetActive(false);
            }
        }
    }

    //======================
    //=====Sound related=====
    //======================
    protected Action PlayContextSound(TileActionAnimationType animationType)
    {
        // Only Move returns a real stop action; every other type gets a no-op, so callers can
        // always invoke the result.
        var stopFunc = new Action(() => { });

        switch (animationType)
        {
            case TileActionAnimationType.Grabbed:
                PlaySound(GrabAudioClip);
                break;
            case TileActionAnimationType.Move:
                stopFunc = LoopSound(MovingLoopAudioClip);
                break;
            case TileActionAnimationType.LetGo:
                PlaySound(LetGoClip);
                break;
        }

        return stopFunc;
    }

    protected void PlaySound(AudioClip clip)
    {
        // A null clip, such as an empty inspector slot, plays nothing.
        if (clip == null)
        {
            return;
        }
        
        this.AudioManager.PlayOneShot(clip);
    }

    protected void PlaySound(AudioClip[] clips)
    {
        PlaySound(clips.GetRandomElement());
    }

    protected Action LoopSound(AudioClip clip)
    {
        // A no-op stop action lets callers invoke the result without checking for null.
        if (clip == null)
        {
            return () => { };
        }

        return this.AudioManager.LoopSound(clip);
    }

    protected Action LoopSound(AudioClip[] clips)
    {
        return LoopSound(clips.GetRandomElement());
    }

    //===============
    //=====Texture related=====
    //===============
    public void SetTexture(Texture newTexture)
    {
        // Writing through renderer.material gives this renderer its own material instance, so only
        // this tile changes.
        this._renderer.material.mainTexture = newTexture;
    }

    public void SetTexture(Sprite newSprite)
    {
        // Requires _renderer to be a SpriteRenderer; any other renderer makes the cast throw.
        var spriteRenderer = (SpriteRenderer)this._renderer;
        spriteRenderer.sprite = newSprite;
    }

    public void ResetTexture()
    {
        // Uses the tile and world stored by Initialize to pick the wall sprite again.
        var newTexture = SpritesProvider.GetSpriteForWall(this.ConnectedTile, this._world);
        this.SetTexture(newTexture);
    }

    //============================
    //=====Event utils related=====
    //============================
    protected void CallAnimationFinishedEvent()
    {
        // The check is needed when nothing has subscribed.
        if (AnimationFinished != null)
        {
            AnimationFinished(this);
        }
    }

    /// <summary>
    /// Returns CurrentPosition when the side has no grab transform. Subclasses compare against
    /// CurrentPosition to detect this fallback.
    /// </summary>
    protected virtual Vector3 GetGrabPosition(Direction grabDirection)
    {
        Vector3 position = CurrentPosition;

        if (grabDirection == Direction.Up && GrabPositionTransformsNESW.Length >= 1 && GrabPositionTransformsNESW[0] != null)
        {
            position = GrabPositionTransformsNESW[0].position;
        }
        else if (grabDirection == Direction.Right && GrabPositionTransformsNESW.Length >= 2 && GrabPositionTransformsNESW[1] != null)
        {
            position = GrabPositionTransformsNESW[1].position;
        }
        else if (grabDirection == Direction.Down && GrabPositionTransformsNESW.Length >= 3 && GrabPositionTransformsNESW[2] != null)
        {
            position = GrabPositionTransformsNESW[2].position;
        }
        else if (grabDirection == Direction.Left && GrabPositionTransformsNESW.Length >= 4 && GrabPositionTransformsNESW[3] != null)
        {
            position = GrabPositionTransformsNESW[3].position;
        }

        return position;
    }

    protected virtual Transform GetGrabTransform(Direction grabDirection)
    {
        // Falls back to this object's own transform when the side has no entry.
        Transform position = transform;

        if (grabDirection == Direction.Up && GrabPositionTransformsNESW.Length >= 1 && GrabPositionTransformsNESW[0] != null)
        {
            position = GrabPositionTransformsNESW[0];
        }
        else if (grabDirection == Direction.Right && GrabPositionTransformsNESW.Length >= 2 && GrabPositionTransformsNESW[1] != null)
        {
            position = GrabPositionTransformsNESW[1];
        }
        else if (grabDirection == Direction.Down && GrabPositionTransformsNESW.Length >= 3 && GrabPositionTransformsNESW[2] != null)
        {
            position = GrabPositionTransformsNESW[2];
        }
        else if (grabDirection == Direction.Left && GrabPositionTransformsNESW.Length >= 4 && GrabPositionTransformsNESW[3] != null)
        {
            position = GrabPositionTransformsNESW[3];
        }

        return position;
    }

    protected virtual bool GetGrabDirectionHideHand(Direction grabDirection)
    {
        // Defaults to false for any side the array does not cover.
        bool hideHand = false;
        if (grabDirection == Direction.Up)
        {
            if (GrabPositionHideHandNESW.Length >= 1)
            {
                hideHand = GrabPositionHideHandNESW[0];
            }
        }
        else if (grabDirection == Direction.Right)
        {
            if (GrabPositionHideHandNESW.Length >= 2)
            {
                hideHand = GrabPositionHideHandNESW[1];
            }
        }
        else if (grabDirection == Direction.Down)
        {
            if (GrabPositionHideHandNESW.Length >= 3)
            {
                hideHand = GrabPositionHideHandNESW[2];
            }
        }
        else if (grabDirection == Direction.Left)
        {
            if (GrabPositionHideHandNESW.Length >= 4)
            {
                hideHand = GrabPositionHideHandNESW[3];
            }
        }
        return hideHand;
    }

    public void RefreshPosition()
    {
        // Keeps the current z so depth ordering is unchanged.
        this.transform.position = new Vector3(this.ConnectedTile.X, this.ConnectedTile.Y, this.transform.position.z);
    }

    protected virtual void OnTileReset()
    {
        // Clearing the flag makes a running move loop exit; that coroutine still runs its
        // finishing steps, while this snap sets the final position.
        this._canAnimate = false;
        this.RefreshPosition();
    }
}
