/*
 * Checks a dressed character's bounce, its trigger and turning rules and its eye toggle, stepping
 * Update by hand at 0.02 seconds a frame. Each test builds a fresh character through
 * DressTests.Character and runs Start before acting on it.
 */
using UnityEngine;
using Xunit;
using N = System.Numerics;

public class BounceTests
{
    static MovableAccessories Dressed()
    {
        MovableAccessories character = DressTests.Character();
        character.Start();
        Time.deltaTime = 0.02f;
        return character;
    }

    [Fact]
    public void ATriggeredSlotBouncesOutWithinItsRangesAndBackToRest()
    {
        MovableAccessories character = Dressed();
        Accessories hand = character.handRightSpot;
        Vector3 rest = hand.Spot.transform.localPosition;
        Transform part = hand.movableChilds[0].obj.transform;
        // Moving the part off the origin first gives it a rest point that is not zero.
        part.localPosition = new Vector3(0, 0.5f, 0);
        Vector3 partRest = part.localPosition;

        character.Triggered();
        // The part's bounce target must lie 0.12 to 0.26 from its rest.
        Assert.InRange(Vector3.Distance(hand.movableChilds[0].newPos, partRest), 0.12f, 0.26f);
        Vector3 offset = hand.newPos - rest;
        Assert.InRange(offset.x, 0.05f, 0.1f);
        Assert.InRange(offset.y, 0.1f, 0.2f);
        Assert.InRange(offset.z, -0.05f, 0.05f);
        Assert.True(hand.accHelper.particleTrigger.isPlaying);
        float farthest = 0;
        for (int frame = 0; frame < 500 && hand.moveType != AccessoriesMoveType.none; frame++)
        {
            character.gameObject.SendMessage("Update");
            farthest = System.Math.Max(farthest, Vector3.Distance(hand.Spot.transform.localPosition, rest));
        }

        float reach = Vector3.Distance(hand.newPos, rest);
        // The peak must come within 0.0101 of the target and never pass it by more than 0.0001.
        Assert.InRange(farthest, reach - 0.0101f, reach + 0.0001f);
        // After the bounce the spot ends within 0.0101 of its rest and the part exactly at its
        // own.
        Assert.InRange(Vector3.Distance(hand.Spot.transform.localPosition, rest), 0, 0.0101f);
        Assert.Equal(partRest, part.localPosition);
        Assert.All(character.accessoriesList, slot => Assert.Equal(AccessoriesMoveType.none, slot.moveType));
    }

    [Fact]
    public void AMovingSlotIgnoresTriggersAndEachHandTurnsToTheCentreByItsOwnFader()
    {
        MovableAccessories character = Dressed();
        Accessories hand = character.handRightSpot;
        character.Triggered();
        Vector3 target = hand.newPos;
        character.gameObject.SendMessage("Update");
        // A trigger while the hand is still moving must leave its target and state unchanged.
        character.Triggered();
        Assert.Equal(target, hand.newPos);
        Assert.Equal(AccessoriesMoveType.move, hand.moveType);

        character.handLeftSpot.rotateToCenter = true;
        // With the left fader at 0 and the right at 1, only the right hand should turn fully to
        // the centre while the left keeps origRot.
        character.handLeftRotationFader = 0;
        character.handRightRotationFader = 1;
        character.gameObject.SendMessage("Update");

        Transform spot = hand.Spot.transform;
        Vector3 facing = spot.rotation * Vector3.forward;
        Assert.InRange(N.Vector3.Distance(N.Vector3.Normalize(character.center.position - spot.position), facing), 0, 1e-5f);
        Assert.Equal(character.handLeftSpot.origRot, character.handLeftSpot.Spot.transform.localRotation);
    }

    [Fact]
    public void ClosingTheEyesTwiceOpensThemAgain()
    {
        MovableAccessories character = Dressed();
        character.CloseEye();
        Assert.True(character.eyeAnimator.GetBool("closeEye"));
        // A second CloseEye clears the bool again.
        character.CloseEye();
        Assert.False(character.eyeAnimator.GetBool("closeEye"));
    }
}
