/*
 * Checks two tile views on their own: the wall sprite chosen from the neighbouring walls, and the
 * hand breaker's delayed activation with its idle sound loop, with time driven through
 * Host.RunFrame.
 */
using System.Linq;
using Assets.Scripts.Enumerators;
using Assets.Scripts.Models;
using UnityEngine;
using Xunit;

public class ViewTests
{
    [Fact]
    public void AWallViewTakesTheSpriteOfItsWallNeighboursAgainOnReset()
    {
        World world = TestSetup.Show(
            "####",
            "#R.#",
            "####");
        var corner = TestSetup.View<TileBehaviourBase>(world.GetTile(0, 2));
        SpriteRenderer spriteRenderer = corner.GetComponent<SpriteRenderer>();

        // Neighbours in N, E, S, W order: walls to the right and below.
        Assert.Equal("Wall_0110", spriteRenderer.sprite.name);
        // The corner is the top-left cell (0,2), with no cell north or west and walls east at
        // (1,2) and south at (0,1), which gives 0110; the view's name joins the tile type and the
        // sprite name.
        Assert.Equal("Wall - Wall_0110", corner.name);
        // The cell below, (0,1), has walls north and south and the robot east, which gives 1010.
        Assert.Equal("Wall_1010", TestSetup.View<TileBehaviourBase>(world.GetTile(0, 1)).GetComponent<SpriteRenderer>().sprite.name);

        spriteRenderer.sprite = null;
        // ResetTexture works the sprite out again from the neighbours instead of keeping the
        // cleared one.
        corner.ResetTexture();
        Assert.Equal("Wall_0110", spriteRenderer.sprite.name);
    }

    [Fact]
    public void AHandBreakerActivatesOnlyAfterItsDelayWhileStillHeld()
    {
        World world = TestSetup.Show(
            "#####",
            "#R.H#",
            "#####");
        var breaker = TestSetup.View<TileBehaviourHandBreaker>(world.GetTile(3, 1));
        Animator animator = breaker.GetComponent<Animator>();

        // Let go before the delay.
        breaker.StartAnimation(TileActionAnimationType.Grabbed);
        breaker.StartAnimation(TileActionAnimationType.LetGo);
        // The third case shows that 0.3 seconds of frames is past the delay, so no activation here
        // means the let-go cancelled it.
        RunFor(0.3f);
        Assert.False(animator.GetBool("activated"));
        Assert.Equal(0, IdleLoops());

        // Reset before the delay.
        breaker.StartAnimation(TileActionAnimationType.Grabbed);
        WorldPresentationManager.Instance.Restart();
        RunFor(0.3f);
        Assert.False(animator.GetBool("activated"));
        Assert.Equal(0, IdleLoops());

        // Let go and grabbed again before the delay, held past it, then let go: one activation.
        breaker.StartAnimation(TileActionAnimationType.Grabbed);
        breaker.StartAnimation(TileActionAnimationType.LetGo);
        breaker.StartAnimation(TileActionAnimationType.Grabbed);
        Assert.False(animator.GetBool("activated"));
        RunFor(0.3f);
        Assert.True(animator.GetBool("activated"));
        // Only one idle loop plays, although Grabbed was sent twice.
        Assert.Equal(1, IdleLoops());
        // Letting go clears the flag and stops the loop at once, with no frame run.
        breaker.StartAnimation(TileActionAnimationType.LetGo);
        Assert.False(animator.GetBool("activated"));
        Assert.Equal(0, IdleLoops());
    }

    private static int IdleLoops()
    {
        // Counts the looping sources under the AudioManager whose clip is HandBreakerIdle.
        return AudioManager.Instance.GetComponentsInChildren<AudioSource>().Count(source => source.loop && source.clip.name == "HandBreakerIdle");
    }

    private static void RunFor(float seconds)
    {
        // The loop ends only because each Host.RunFrame advances Time.time; if a frame did not, it
        // would spin forever.
        for (float end = Time.time + seconds; Time.time < end;)
        {
            Host.RunFrame();
        }
    }
}
