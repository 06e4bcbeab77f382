/*
 * Tests for how MovableAccessories dresses a character from the save, or from a static preview
 * selection, when Start runs. Each test builds its character through the Character helper, which
 * puts it under a World object on layer 8. The tests then check the instanced accessories, their
 * parents and transforms, animator flags, hidden objects, layer, colours and the dressed-up
 * callback. Static selections and save entries changed in one test stay in place for the later
 * Start calls.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DressTests
{
    /// <summary>
    /// Databases are reloaded on every call, and layer 8 on the world object is the value the first
    /// test expects on instanced accessories.
    /// </summary>
    internal static MovableAccessories Character(CharacterId id = CharacterId.Character1)
    {
        Program.LoadDatabases();
        var world = Program.Make("World");
        world.layer = 8;
        return Program.Character(id, world.transform);
    }

    [Fact]
    public void StartDressesTheCharacterFromItsSave()
    {
        MovableAccessories character = Character();
        bool dressed = false;
        character.OnCharacterDressedUp = () => dressed = true;

        // SendMessage invokes Start by name, the way the engine would.
        character.gameObject.SendMessage("Start");

        GameObject hat = character.headSpot.instancedObject;
        Assert.Equal("Hat1(Clone)", hat.name);
        Assert.Same(character.headSpot.Spot.transform, hat.transform.parent);
        // With a world parent the head spot is moved to 1.2 up, whereas the unparented character
        // in the last test keeps its spot at zero.
        Assert.Equal(new Vector3(0, 1.2f, 0), character.headSpot.Spot.transform.localPosition);
        Assert.Equal("Hand1(Clone)", character.handRightSpot.instancedObject.name);
        Assert.Equal(new Vector3(0.5f, 0.4f, 0), character.handRightSpot.Spot.transform.localPosition);
        Assert.Equal(new Vector3(-0.5f, 0.4f, 0), character.handLeftSpot.Spot.transform.localPosition);
        Assert.True(character.animator.GetBool("accHeadB") && character.animator.GetBool("accHandB"));
        Assert.False(character.animator.GetBool("accFaceB"));
        // While the saved hat is worn, the first object listed to hide is deactivated.
        Assert.False(character.headSpot.objToHide[0].activeSelf);
        Assert.Equal(8, character.handLeftSpot.instancedObject.layer);
        // The eye colour has to reach both its own material and the hat's renderer.
        Color eyeColor = character.colorWithFloatList[0].color;
        Assert.Equal(eyeColor, character.colorWithFloatList[0].material.color);
        Assert.Equal(eyeColor, hat.GetComponent<Renderer>().material.color);
        Assert.Same(character.transform.Find("Base/Bottom/Eyes").GetComponent<Animator>(), character.eyeAnimator);
        Assert.True(dressed);
    }

    [Fact]
    public void OnlyOwnedCharactersAreDressedAndAPreviewWinsOverTheSave()
    {
        // Character2 is not in the save yet, so Start leaves its head spot without children.
        MovableAccessories stranger = Character(CharacterId.Character2);
        stranger.Start();
        Assert.Empty(stranger.headSpot.Spot.transform.Cast<Transform>());

        MovableAccessories character = Character();
        character.Start();
        GameObject oldHat = character.headSpot.instancedObject;
        // A static selection plus the spawn flag makes this second Start dress from the preview
        // instead of the save.
        MovableAccessories.hatAccesorySelected = HatId.Hat2;
        MovableAccessories.handAccesorySelected = HandId.None;
        character.isSpawnNeededForCharCustomizationSelection = true;
        character.Start();

        // This uses == rather than Assert.Null because Unity's overloaded equality reports a
        // destroyed object as null.
        Assert.True(oldHat == null);
        Assert.Equal("Hat2(Clone)", character.headSpot.Spot.transform.Cast<Transform>().Single().gameObject.name);
        // Movable children are re-parented onto the newly instanced hat.
        Assert.Same(character.headSpot.instancedObject.transform, character.headSpot.movableChilds.Single().obj.transform.parent);
        Assert.True(character.headSpot.objToHide[0].activeSelf);
        // Selecting HandId.None removes the right-hand accessory entirely.
        Assert.True(character.handRightSpot.instancedObject == null);
        Assert.Empty(character.handRightSpot.Spot.transform.Cast<Transform>());
    }

    [Fact]
    public void HandsAreMirroredOrTurnedAndSpotsMoveOnlyByAlignment()
    {
        MovableAccessories character = Character();
        character.Start();
        Transform left = character.handLeftSpot.instancedObject.transform;
        // For Hand1 the left hand is turned +90 degrees and flipped on y at 0.8 scale.
        Assert.Equal(Quaternion.Euler(0, 0, 90), left.localRotation);
        Assert.Equal(new Vector3(0.8f, -0.8f, 0.8f), left.localScale);

        // Editing the saved entry directly, then calling Start again, re-dresses the character
        // with Hand2.
        SaveManager.Instance.GetCharacter(CharacterId.Character1).handAccesory.handId = HandId.Hand2;
        character.Start();
        left = character.handLeftSpot.instancedObject.transform;
        Assert.Equal(Quaternion.Euler(0, 0, -90), left.localRotation);
        Assert.Equal(new Vector3(1, 1, 1), left.localScale);
        Assert.Equal(Quaternion.Euler(0, 0, 90), character.handRightSpot.instancedObject.transform.localRotation);

        SaveManager.Instance.ownedCharacters.Add(new CharacterSave { id = CharacterId.Character2, hatAccesory = { hatId = HatId.Hat1 } });
        // Because the parent is null, there is no world to align against, so the spot stays at the
        // origin.
        MovableAccessories unaligned = Program.Character(CharacterId.Character2, null);
        unaligned.Start();
        Assert.Equal("Hat1(Clone)", unaligned.headSpot.instancedObject.name);
        Assert.Equal(Vector3.zero, unaligned.headSpot.Spot.transform.localPosition);
    }
}
