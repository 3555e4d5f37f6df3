/*
 * Drives a robot tile's visuals: robot and hand animator states, arm extension and return, random
 * idle animations, slow-down inside one-way colliders and the end-game sequence. PostInitialize
 * subscribes to the TilePlayer so that each added hand node's behaviour is appended to
 * _handMovementNodeTiles. OnArmExtend moves the hand of the last node, or the robot's own hand
 * when there are no nodes. OnArmReturn pops the nodes newest first and then brings the local hand
 * back, and HandReturned ends the action. The idle monitor started in Awake reads _isInIdle and
 * _idleTime, which HandReturned resets.
 */
using Assets.Scripts.Enumerators;
using Assets.Scripts.GameStateScripts;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Extensions;
using Random = UnityEngine.Random;

public class RobotBehaviour : TileBehaviourBase
{
    //IDs
    private const int _maxIdleAnimId = 6;

    //**********************************
    //EDITOR
    //**********************************

    //ANIMATIONS

    public Animator RobotAnimator;

    /// <summary>
    /// Compared against _idleTime, which grows by 0.3 on each monitor tick.
    /// </summary>
    [SerializeField]
    private float _randomIdleTriggerTime = 5f;

    [HideInInspector]
    public TileBehaviourBase GrabbedTileBehaviour;

    //AUDIO

    [SerializeField]
    AudioClip[] OneWayPassAudioClip;
    
    //**********************************
    //EDITOR - END
    //**********************************

    private WaitForSeconds _idleMonitorWait = new WaitForSeconds(.3f);
    /// <summary>
    /// Yield instructions are cached so the endless idle loop does not allocate a new one on each
    /// pass.
    /// </summary>
    private WaitForEndOfFrame _idleEndOfFrame = new WaitForEndOfFrame();

    /// <summary>
    /// The local hand belongs to the robot. The newest hand is the one in use now, either the local
    /// hand or a hand node's hand.
    /// </summary>
    private RobotHandBehaviour _localHandBehaviour, _newestHandBehaviour;

    /// <summary>
    /// Created on first use. The last entry is the most recently added node, and arm return pops
    /// entries from that end.
    /// </summary>
    private List<TileBehaviourHandNode> _handMovementNodeTiles;

    private ArmLineRenderer _armLineRenderer;
    private SpriteRenderer[] _robotRenderers;

    private float _idleTime;
    private bool _isInIdle = true;

    [SerializeField]
    GameObject RobotVisualGameObject;

    [SerializeField]
    GameObject _maskContainer;

    private TilePlayer _tilePlayer;

    /// <summary>
    /// Scales animation speed while inside one-way colliders; for example 0.5 halves it.
    /// </summary>
    [SerializeField]
    [Range(0,1)]
    private float OneWaySlowFactor;

    private float _backupAnimationSpeedMultiplier;

    /// <summary>
    /// Follows _newestHandBehaviour, so after extending through a node this is that node's hand
    /// animator.
    /// </summary>
    public Animator HandAnimator {
        get {
            return _newestHandBehaviour.HandAnimator;
        }
    }

    /// <summary>
    /// Counts overlapping trigger colliders so that nested entries neither scale the speed twice
    /// nor restore it too early.
    /// </summary>
    private int _oneWayBoxCollidersCount = 0;

    [SerializeField]
    private GameObject EndgameParticles;

    protected override void Awake() {
        _localHandBehaviour = transform.GetComponentInChildren<RobotHandBehaviour>();
        _armLineRenderer = transform.GetComponentInChildren<ArmLineRenderer>();

        _newestHandBehaviour = _localHandBehaviour;


        _robotRenderers = RobotVisualGameObject.GetComponentsInChildren<SpriteRenderer>();
        StartCoroutine(RobotIdlesMonitor());
    }

    #region Hand managment
    protected override void PostInitialize()
    {
        // The cast throws if ConnectedTile is not a TilePlayer.
        _tilePlayer = (TilePlayer)ConnectedTile;
        _tilePlayer.HandMovementNodeAdded += OnHandMovementNodeAdded;
    }

    private void OnDestroy()
    {
        // The local hand's object is destroyed along with the robot; any exception from that call
        // is swallowed.
        try
        {
            Destroy(_localHandBehaviour.gameObject);
        }
        catch { }
    }

    private void OnHandMovementNodeAdded(Tile tile)
    {
        if (_handMovementNodeTiles == null)
        {
            _handMovementNodeTiles = new List<TileBehaviourHandNode>(4);
        }

        // The tile's behaviour must be a TileBehaviourHandNode, or the cast below throws.
        TileBehaviourBase tileBehaviour = GameData.GetTileBehaviour(tile);

        _handMovementNodeTiles.Add((TileBehaviourHandNode)tileBehaviour);
    }

    public void HideHand()
    {
        _newestHandBehaviour.HideHand();
    }
    #endregion

    #region Arm Animations
    protected override Coroutine OnArmExtend()
    {
        // With nodes, the hand comes from the last node, is marked extended and starts at that
        // node's arm anchor, and the robot animator is left as it is. Without nodes, the local
        // hand is used and the robot plays ArmExtending. Either hand then moves to the grabbed
        // tile's grab position.
        if (_handMovementNodeTiles != null && _handMovementNodeTiles.Count > 0) {
            _newestHandBehaviour = _handMovementNodeTiles[_handMovementNodeTiles.Count - 1].RoboticHand;

            _handMovementNodeTiles[_handMovementNodeTiles.Count - 1].ArmWasExtended = true;
            _newestHandBehaviour.transform.position = _handMovementNodeTiles[_handMovementNodeTiles.Count - 1].UpdateArmAnchorPosition();
        }
        else
        {
            _newestHandBehaviour = _localHandBehaviour;
            SwitchAnimatorState(RobotAnimState.ArmExtending);
        }

        return _newestHandBehaviour.HandMovementCoroutine(TileActionAnimationType.ArmExtend, GrabbedTileBehaviour, CallAnimationFinishedEvent);
    }

    protected override Coroutine OnArmReturn()
    {
        return StartCoroutine(ReturnAllArmsCoroutine());
    }

    protected override Coroutine OnGrab()
    {
        PlayContextSound(TileActionAnimationType.Grabbed);
        
        SwitchAnimatorState(RobotAnimState.HoldingSomething);
        CallAnimationFinishedEvent();
        return null;
    }
    #endregion

    #region Robot Animations
    protected override Coroutine OnMove()
    {
        SwitchAnimatorState(RobotAnimState.PullingTo);

        return StartCoroutine(MovementAnimationCoroutine(CurrentPosition, TargetPosition, transform, AnimationsManager.Instance.TilesMoveAnimationSpeed, MovingLoopAudioClip));
    }

    private IEnumerator ReturnAllArmsCoroutine()
    {
        // Nodes are popped from the end, so the newest arm returns first. For nodes A then B, B
        // returns, its delay passes, then A returns and its delay passes, and only then does the
        // local hand return.
        while (_handMovementNodeTiles != null && _handMovementNodeTiles.Count >= 1)
        {
            TileBehaviourHandNode node = _handMovementNodeTiles.Last();
            _handMovementNodeTiles.RemoveAt(_handMovementNodeTiles.Count - 1);

            yield return node.StartAnimation(TileActionAnimationType.ArmReturn);

            yield return new WaitForSeconds(node.InternalHandReturningDelay);
        }

        
        yield return _localHandBehaviour.HandMovementCoroutine(TileActionAnimationType.ArmReturn, GrabbedTileBehaviour, HandReturned);
    }
    
    /// <summary>
    /// Resetting _isInIdle and _idleTime makes the idle monitor count again from zero once the hand
    /// is back.
    /// </summary>
    private void HandReturned() {
        _localHandBehaviour.HideHand();
        CallAnimationFinishedEvent();

        SwitchAnimatorState(RobotAnimState.HandReturned);
        SwitchHandAnimatorState(HandAnimState.Idle);

        _isInIdle= true;
        _idleTime = 0;
    }


    #endregion
    
    public void OnTriggerEnter2D(Collider2D collision)
    {
        _oneWayBoxCollidersCount++;
        // Only the first overlapping collider saves and scales the speed. For example, 1 with
        // factor 0.5 becomes 0.5, and a second overlap leaves it at 0.5, not 0.25. The sound plays
        // on every entry.
        if(_oneWayBoxCollidersCount == 1){
            Debug.Log("AnimationSpeedMultiplier :" + AnimationSpeedMultiplier);
            _backupAnimationSpeedMultiplier = AnimationSpeedMultiplier;
            AnimationSpeedMultiplier *= OneWaySlowFactor;
            Debug.Log("REFACAnimationSpeedMultiplier :" + AnimationSpeedMultiplier);
        }
        PlaySound(OneWayPassAudioClip);
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        _oneWayBoxCollidersCount--;
        // The saved speed comes back only when the last overlapping collider is left.
        if(_oneWayBoxCollidersCount == 0){
            AnimationSpeedMultiplier = _backupAnimationSpeedMultiplier;
        }
    }

    public void SwitchAnimatorState(RobotAnimState state) {
        //Resetting

        if (state == RobotAnimState.Idle)
        {
            RobotAnimator.Rebind();
        }
        else
        {
            RobotAnimator.SetTrigger(state.ToString());
            // Clearing IdleId keeps a pending random idle from overriding the new state.
            RobotAnimator.SetInteger("IdleId", 0);
        }
    }

    public void SwitchHandAnimatorState(HandAnimState state) {
        // TankGrabbed is true only for GrabbedTankIdle; every other state clears it.
        if(state == HandAnimState.GrabbedTankIdle) {
            HandAnimator.SetBool("TankGrabbed", true);
        }
        else {
            HandAnimator.SetBool("TankGrabbed", false);
        }
    }

    public void DisableHandGameObject()
    {
        HandAnimator.gameObject.SetActive(false);
        // The arm line is hidden together with the hand so no arm stays drawn without it.
        _armLineRenderer.MyLineRenderer.enabled = false;
    }

    public void EnableHandGameObject()
    {
        HandAnimator.gameObject.SetActive(true);
        _armLineRenderer.MyLineRenderer.enabled = true;
    }

    protected override void OnMoveFinished() {
        // The hit trigger is set before the base logic finishes the move.
        SwitchAnimatorState(RobotAnimState.HitBySomething);

        base.OnMoveFinished();
    }

    #region Reset
    protected override void OnTileReset() {
        base.OnTileReset();

        // Re-parents the local hand back under the robot before it is hidden, in case a previous
        // action left it under another tile.
        _localHandBehaviour.SetParentTileBehaviour(this, null);

        SwitchAnimatorState(RobotAnimState.Idle);
        SwitchHandAnimatorState(HandAnimState.Idle);
        _localHandBehaviour.HideHand();

        // Leftover nodes are dropped so the next extension starts from the local hand.
        if (_handMovementNodeTiles != null)
            _handMovementNodeTiles.Clear();
    }
    #endregion

    #region Game Finish
    public IEnumerator GameFinishCoroutine()
    {
        // Wait for the last tile's animation to be done
        yield return new WaitForSeconds(0.1f);

        DisableHandGameObject();
                
        SwitchAnimatorState(RobotAnimState.GameFinished);

        SetRobotEndGameLayer();
        _maskContainer.transform.localPosition = new Vector3(0, 0, 0);
        AudioManager.Instance.PlayActionSound(ActionSoundType.RobotJumpIn);

        // Wait for animator to calculate animation time
        yield return new WaitForEndOfFrame();
        // The clip info below is read only after the layer 0 transition ends, so it reports the
        // GameFinished clip and not the previous state. One extra frame follows.
        while (RobotAnimator.IsInTransition(0))
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();
        TileBehaviourExit exit = GameData.GetTileBehaviour(WorldPresentationManager.Instance.World.ExitTile) as TileBehaviourExit;
        if (exit != null) {
            exit.HideKeyPass();
        }

        // Pause to play animation
        float delayTime = RobotAnimator.GetCurrentAnimatorClipInfo(0)[0].clip.length;

        yield return new WaitForSeconds(delayTime);

        AudioManager.Instance.PlayActionSound(ActionSoundType.EndGameParticles);
        EndgameParticles.gameObject.SetActive(true);

        yield return new WaitForSeconds(1.5f);
    }

    /// <summary>
    /// Raises each robot renderer's sorting order by 10 so the robot draws above the tiles during
    /// the finish. A second call would add another 10.
    /// </summary>
    private void SetRobotEndGameLayer()
    {
        for(int i = 0; i < _robotRenderers.Length; i++)
        {
            var robotRenderer = _robotRenderers[i];
            robotRenderer.sortingOrder += 10;
        }
    }
    #endregion

    /// <summary>
    /// While idle, adds 0.3 every 0.3 seconds. Past the threshold (default 5) it sets a random
    /// IdleId for one frame and then clears it. Resetting to -3 makes the next trigger need more
    /// than 8 more, about 27 ticks or 8.1 seconds. A roll of 0 plays no idle.
    /// </summary>
    private IEnumerator RobotIdlesMonitor() {
        while (true) {
            if (_isInIdle) {
                _idleTime += .3f;

                if(_idleTime > _randomIdleTriggerTime) {
                    RobotAnimator.SetInteger("IdleId", Random.Range(0, _maxIdleAnimId));
                    _idleTime = -3f;

                    yield return _idleEndOfFrame;

                    RobotAnimator.SetInteger("IdleId", 0);
                }
            }

            yield return _idleMonitorWait;
        }
    }
    
}
