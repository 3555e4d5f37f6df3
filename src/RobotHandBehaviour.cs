/*
 * Moves one robotic hand between its current place and a tile's grab position.
 * HandMovementCoroutine first turns and shows the hand according to the grab or exit direction. It
 * then re-parents the hand under the grabbed tile's grab transform and lerps it frame by frame
 * while a movement sound loops. When the hand arrives, the sound stops, the hand is hidden if the
 * tile asks for it, and the callback runs. _canAnimate is shared by the movement loop and
 * SetParentTileBehaviour.
 */
using Assets.Scripts.Enumerators;
using Assets.Scripts.Extensions;
using Assets.Scripts.GameStateScripts;
using System;
using System.Collections;
using UnityEngine;

public class RobotHandBehaviour : MonoBehaviour {
    [HideInInspector]
    public Transform HandRendererTransform;

    [HideInInspector]
    public Animator HandAnimator;

    [SerializeField]
    AudioClip[] _armMoveLoopAudioClips;

    [SerializeField]
    AudioClip[] _armReturnLoopAudioClips;

    bool _canAnimate = false;

    private Renderer[] _handRenderer;

    private void Awake() {
        _handRenderer = GetComponentsInChildren<Renderer>();
        HandAnimator = GetComponent<Animator>();

        // Needs at least one child renderer; the first one's parent becomes the hand renderer
        // transform.
        HandRendererTransform = _handRenderer[0].transform.parent;
    }

    public Coroutine HandMovementCoroutine(TileActionAnimationType animationType, TileBehaviourBase grabbedTileBehaviour, Action animationFinishedCallabck) {
        return HandMovementCoroutine(animationType, grabbedTileBehaviour, animationFinishedCallabck, grabbedTileBehaviour.GrabPosition);
    }

    public Coroutine HandMovementCoroutine(TileActionAnimationType animationType, TileBehaviourBase grabbedTileBehaviour, Action animationFinishedCallabck, Vector3 handTargetPosition) {
        TileBehaviourHandNode grabbingHandNode = grabbedTileBehaviour as TileBehaviourHandNode;

        Direction animationDirection;

        if (grabbingHandNode != null) {
            // A hand node extends along its grab direction but returns against its exit direction.
            // Other tiles use GrabbedDirection both ways.
            animationDirection = (animationType == TileActionAnimationType.ArmExtend) ? grabbingHandNode.GrabbedDirection : grabbingHandNode.ExitDirection.Opposite; 
        }
        else {
            animationDirection = grabbedTileBehaviour.GrabbedDirection;
        }

        RotateHandToDirection(animationDirection);

        // World position is kept, so the hand starts where it is and then follows the grab
        // transform as it moves.
        transform.SetParent(grabbedTileBehaviour.GrabTransform, true);

        return StartCoroutine(MovementAnimationCoroutine(transform.position, handTargetPosition, transform, AnimationsManager.Instance.RobotHandMoveAnimationSpeed, animationType, animationFinishedCallabck, grabbedTileBehaviour));
    }
    
    public void ShowHand() {
        for (int i = 0; i < _handRenderer.Length; i++)
            _handRenderer[i].enabled = true;
    }

    public void HideHand() {
        for (int i = 0; i < _handRenderer.Length; i++)
            _handRenderer[i].enabled = false;
    }

    private IEnumerator MovementAnimationCoroutine(Vector3 currentPosition, Vector3 targetPosition, Transform targetTransform, float animationSpeed, TileActionAnimationType animType, Action animationFinishedCallabck, TileBehaviourBase grabbedTileBehaviour) {
        Vector2 animationDimensions = targetPosition - currentPosition;
        // Sums the offsets before taking the absolute value, which gives the distance for a move
        // along one axis. From (0,0) to (0,-2) the length is 2.
        float animationLength = Mathf.Abs(animationDimensions.x + animationDimensions.y);
        Vector3 newPosition = currentPosition;

        // The share of the path covered per second. A speed of 4 over a length of 2 gives 2 per
        // second, so the move takes about half a second.
        float animationStep = animationSpeed / animationLength;
        float animationProgress = 0;

        _canAnimate = true;

        Action movementAudioStopCallback = (animType == TileActionAnimationType.ArmExtend) ? LoopSound(_armMoveLoopAudioClips) : LoopSound(_armReturnLoopAudioClips);

        // Ends when both axes are within 0.005 of the target or _canAnimate turns false. Lerp
        // clamps progress at 1, so the target is reached.
        while (_canAnimate && (Math.Abs(newPosition.x - targetPosition.x) > .005f || Math.Abs(newPosition.y - targetPosition.y) > .005f)) {
            newPosition = Vector3.Lerp(currentPosition, targetPosition, animationProgress);

            animationProgress += animationStep * Time.deltaTime;

            targetTransform.position = newPosition;

            yield return null;
        }
        
        // Stops the loop started above before any hiding or callback.
        movementAudioStopCallback();

        if (grabbedTileBehaviour.GrabDirectionHideHand)
            HideHand();

        if (animationFinishedCallabck != null) {
            animationFinishedCallabck();
        }
    }

    private void RotateHandToDirection(Direction movementDirection) {
        // The hand is shown even when the direction is null, but its rotation is then left
        // unchanged.
        ShowHand();

        if (movementDirection == null)
            return;

        Vector3 currentRotation = transform.rotation.eulerAngles;
        float zAngle;

        if (movementDirection == Direction.Left) {
            zAngle = 180;
        }
        else if (movementDirection == Direction.Up) {
            zAngle = 90;
        }
        else if (movementDirection == Direction.Down) {
            zAngle = 270;
        }
        else {
            // Right and any other direction map to 0 degrees.
            zAngle = 0;
        }

        SetHandRenderersLayerOrder(movementDirection == Direction.Down);

        currentRotation.z = zAngle;
        transform.rotation = Quaternion.Euler(currentRotation);
    }

    private void SetHandRenderersLayerOrder(bool getOverIt) {
        // Every hand renderer gets the same order from the flag, which is set only for Down.
        for (int i = 0; i < _handRenderer.Length; i++)
            _handRenderer[i].sortingOrder = getOverIt.ToInt();
    }

    protected Action LoopSound(AudioClip clip) {
        // A null clip yields an empty stop action, so callers can always invoke the result.
        if (clip == null)
            return () => { };

        return AudioManager.Instance.LoopSound(clip);
    }

    protected Action LoopSound(AudioClip[] clips) {
        return LoopSound(clips.GetRandomElement());
    }


    public void SwitchToState(HandAnimState state) {
        HandAnimator.SetTrigger(state.ToString());
    }

    public void SetParentTileBehaviour(TileBehaviourBase parent, Direction direction) {
        // Makes _canAnimate true again. Parenting with worldPositionStays false keeps the local
        // transform relative to the new parent.
        _canAnimate = true;

        transform.SetParent(parent.transform, false);
    }
}
