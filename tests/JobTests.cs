/*
 * Small tests cover three things: BallCurves looking up a curve per action, SplashController
 * handing its main image to the animation-end event, and Beat's text form and default index.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts share statics (the databases, the save, the selection, the frame clock).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    [Fact]
    public void BallCurvesKeepTheFirstEntryOfAnActionAndNoneForAMissingOne()
    {
        var first = new AnimationCurve();
        var curves = Program.Make<BallCurves>("BallCurves");
        // Both entries use Jump, so the lookup has to show which one wins.
        curves.entries = new[]
        {
            new BallCurves.Entry { action = BallActionType.Jump, curve = first },
            new BallCurves.Entry { action = BallActionType.Jump, curve = new AnimationCurve() }
        };
        curves.gameObject.SendMessage("Awake");

        Assert.Same(first, curves.GetCurve(BallActionType.Jump));
        // An action with no entry yields null rather than throwing.
        Assert.Null(curves.GetCurve(BallActionType.JumpDown));
    }

    [Fact]
    public void SplashHandsTheMainImageOnWhenItsAnimationEnds()
    {
        var splash = Program.Make<SplashController>("Splash");
        splash.main = Program.Make<Image>("Main");
        splash.small = Program.Make<Image>("Small");
        Image handed = null;
        splash.endAnimationEvent += image => handed = image;

        // The message name is sent exactly as the method is spelled.
        splash.gameObject.SendMessage("EndSplasAnimationEvent");

        Assert.Same(splash.main, handed);
    }

    [Fact]
    public void BeatPrintsItsTimeAndIndexWhichDefaultsToMinusOne()
    {
        Assert.Equal("Beat[time: 1.5, index: 3]", new Beat(1.5f, 3).ToString());
        // The single-argument constructor leaves the index at -1.
        Assert.Equal(-1, new Beat(2f).index);
    }
}
