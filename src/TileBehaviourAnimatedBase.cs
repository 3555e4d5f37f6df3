/*
 * Adds a delayed, Animator-driven activation to a tile behaviour. A grab plays the grab sound and
 * schedules activation. If the same grab is still held when the delay ends, activation loops the
 * idle clip, plays an activation clip, sets the Animator's activated flag and raises
 * AnimationFinished. Let-go and tile reset both clear the grabbed flag and stop the idle loop.
 * Let-go also clears the Animator flag and plays the base let-go sound; reset rebinds the Animator
 * and snaps the tile back.
 */
using System;
using System.Collections;
using Assets.Scripts.Models;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class TileBehaviourAnimatedBase : TileBehaviourBase
{
    [Header("Animated behaviour audio clips")]
    [SerializeField] protected AudioClip[] ActivationClip;
    [SerializeField] protected AudioClip[] DeactivationAudioClip;
    [SerializeField] protected AudioClip IdleAudioClip;

    [SerializeField] protected float ActivationDelay;

    [Header("Animated behaviour parameters")]
    [SerializeField] protected bool DeactivateOnLetGo = true;
    protected Animator Animator;
    protected Action IdleLoopStopAction;
    protected bool Grabbed;
    /// <summary>
    /// Incremented on every grab, so a delayed activation can tell whether a newer grab began after
    /// it was scheduled.
    /// </summary>
    private int _grabCount;

    protected override void Awake()
    {
        this.Animator = this.GetComponent<Animator>();
        base.Awake();
    }

    protected override Coroutine OnGrab()
    {
        Grabbed = true;
        _grabCount++;
        PlaySound(GrabAudioClip);
        // Activation waits ActivationDelay seconds; releasing before then cancels it through the
        // Grabbed check, and a later grab through the grab count.
        return StartCoroutine(ActivatationDelayed(_grabCount));
    }

    protected override Coroutine OnLetGo()
    {
        this.Animator.SetBool("activated", false);
        Grabbed = false;

        // The stop action is nulled after use, so a later let-go or reset does not call it again.
        if (IdleLoopStopAction != null)
        {
            IdleLoopStopAction();
            IdleLoopStopAction = null;
        }

        return base.OnLetGo();
    }

    private IEnumerator ActivatationDelayed(int grab)
    {
        yield return new WaitForSeconds(ActivationDelay);

        // Guards against a let-go or reset, and a grab after it, that happened during the delay.
        if (Grabbed && grab == _grabCount)
        {
            Activate();
        }
    }

    protected virtual void Activate()
    {
        // The stop action is kept so OnLetGo or OnTileReset can end the idle loop.
        IdleLoopStopAction = LoopSound(IdleAudioClip);
        PlaySound(ActivationClip);
        this.Animator.SetBool("activated", true);
        // AnimationFinished for a grab is raised only here, so a grab cancelled during the delay
        // never raises it.
        CallAnimationFinishedEvent();
    }

    protected override void OnTileReset()
    {
        Grabbed = false;
        // Rebind returns the Animator to its default state, which also resets the activated
        // parameter.
        this.Animator.Rebind();
        if (IdleLoopStopAction != null)
        {
            IdleLoopStopAction();
            IdleLoopStopAction = null;
        }
        base.OnTileReset();
    }
}
