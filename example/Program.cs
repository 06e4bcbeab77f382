// Plays the engine's part: builds the scene in code, calls the scripts as Unity would, and prints
// what they did. The tests build their scenes with the same methods.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using N = System.Numerics;

public static class Program
{
    /// <summary>
    /// Creates a game object and parents it; with a null parent it stays a root, and the stub's
    /// SetParent keeps its local values.
    /// </summary>
    public static GameObject Make(string name, Transform parent = null)
    {
        var obj = new GameObject(name);
        obj.transform.SetParent(parent);
        return obj;
    }

    /// <summary>
    /// The added component's Awake is not played here; callers send Awake themselves, as
    /// LoadDatabases does.
    /// </summary>
    public static T Make<T>(string name, Transform parent = null) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// An accessory prefab: a tinted renderer, a part that bounces and a particle.
    /// </summary>
    static GameObject Item(string name)
    {
        var item = Make(name);
        item.AddComponent<Renderer>().material = new Material();
        var helper = item.AddComponent<AccessoryColorHelper>();
        // The part is a child of the item, so Instantiate copies it with the item and points the
        // copied entry at the copy.
        helper.movables.Add(new MovableChilds { obj = Make(name + "Part", item.transform) });
        // The particle is a child too, so each copy's helper points at a particle of its own,
        // which Main later checks for playing.
        helper.particleTrigger = Make<ParticleSystem>(name + "Particle", item.transform);
        return item;
    }

    /// <summary>
    /// The databases and the save as the game loads them, with their Awake played: Hat1 hides the
    /// hair, Hand1 serves both hands from one prefab, Hand2 has a prefab for each hand, and the save
    /// holds Character1 wearing Hat1 and Hand1.
    /// </summary>
    public static void LoadDatabases()
    {
        // Kept in one variable so Hand1's left and right prefabs are the same object.
        GameObject hand1 = Item("Hand1");
        var accesories = Make<AccesoriesDatabase>("AccesoriesDatabase");
        accesories.hatList.Add(new HatAccesory { hatId = HatId.Hat1, Prefab = Item("Hat1"), hideCharaterParts = true });
        accesories.hatList.Add(new HatAccesory { hatId = HatId.Hat2, Prefab = Item("Hat2") });
        accesories.handList.Add(new HandAccesory { handId = HandId.Hand1, PrefabLeftHand = hand1, PrefabRightHand = hand1 });
        accesories.handList.Add(new HandAccesory { handId = HandId.Hand2, PrefabLeftHand = Item("Hand2Left"), PrefabRightHand = Item("Hand2Right") });

        var alignment = Make<AlignmentDatabase>("AlignmentDatabase");
        var entry = new AlignmentDatabase.Entry { id = CharacterId.Character1 };
        entry.groupList.Add(new GroupObject { hatList = { HatId.Hat1, HatId.Hat2 }, transform = Placed(0, 1.2f, 0, 1.1f, 10) });
        // Per GroupObject, transform places the left hand at x -0.5 and transformHand the right at
        // x 0.5, both at height 0.4 and scale 0.8.
        entry.groupList.Add(new GroupObject { handList = { HandId.Hand1, HandId.Hand2 }, transform = Placed(-0.5f, 0.4f, 0, 0.8f, 0), transformHand = Placed(0.5f, 0.4f, 0, 0.8f, 0) });
        alignment.entryList.Add(entry);

        var save = Make<SaveManager>("SaveManager");
        // Only Character1 is saved, so Character2 later shows what an unowned character gets.
        save.ownedCharacters.Add(new CharacterSave { id = CharacterId.Character1, hatAccesory = { hatId = HatId.Hat1 }, handAccesory = { handId = HandId.Hand1 } });

        // AddComponent does not play Awake, so it is sent here once everything is filled in; each
        // of these Awakes sets its class's static Instance.
        foreach (Component loaded in new Component[] { accesories, alignment, save })
        {
            loaded.gameObject.SendMessage("Awake");
        }
    }

    /// <summary>
    /// Builds a TransformData with one uniform scale and a turn about z alone, in degrees;
    /// Placed(0, 1.2f, 0, 1.1f, 10) gives pos (0, 1.2, 0), scale (1.1, 1.1, 1.1), rot (0, 0, 10).
    /// </summary>
    static TransformData Placed(float x, float y, float z, float scale, float turnZ)
    {
        return new TransformData { pos = new Vector3(x, y, z), scale = new Vector3(scale, scale, scale), rot = new Vector3(0, 0, turnZ) };
    }

    /// <summary>
    /// A character turned 30 degrees under its parent, with its spots, a hair part the hat hides, an
    /// animator, eyes with their own animator, a centre and one eye colour. Its right hand bounces
    /// and turns to the centre.
    /// </summary>
    public static MovableAccessories Character(CharacterId id, Transform parent)
    {
        var body = Make(id.ToString(), parent);
        // The 30-degree turn about y makes the spots' world directions differ from their local
        // ones.
        body.transform.localRotation = Quaternion.Euler(0, 30, 0);
        var character = body.AddComponent<MovableAccessories>();
        character.thisCharacter = id;
        character.animator = body.AddComponent<Animator>();
        // Eyes sits at Base/Bottom/Eyes below the body and has an Animator of its own, apart from
        // the body's.
        Make<Animator>("Eyes", Make("Bottom", Make("Base", body.transform).transform).transform);
        character.center = Make("Center", body.transform).transform;
        // The centre sits 1 up and 1.5 forward of the body, in its local axes.
        character.center.localPosition = new Vector3(0, 1, 1.5f);
        character.headSpot = new Accessories { Spot = Make("Head", body.transform), objToHide = new[] { Make("Hair", body.transform) } };
        character.faceSpot = new Accessories { Spot = Make("Face", body.transform) };
        character.handLeftSpot = new Accessories { Spot = Make("HandLeft", body.transform) };
        // Only the right hand is movable and turned to the centre; BounceTests checks that its
        // bounce offset falls within XRange, YRange and ZRange, axis by axis.
        character.handRightSpot = new Accessories
        {
            Spot = Make("HandRight", body.transform),
            movable = true,
            rotateToCenter = true,
            XRange = new Vector2(0.05f, 0.1f),
            YRange = new Vector2(0.1f, 0.2f),
            ZRange = new Vector2(-0.05f, 0.05f),
            springBackTime = new Vector2(8, 12)
        };
        character.colorWithFloatList = new List<ColorWithFloat> { new ColorWithFloat { material = new Material(), color = new Color(0.2f, 0.6f, 1f) } };
        return character;
    }

    static void Main()
    {
        // Stub curves hold no data and are compared by reference, so this dictionary labels them
        // to print which entry GetCurve returns.
        var beginning = new AnimationCurve();
        var later = new AnimationCurve();
        var forward = new AnimationCurve();
        var curveNames = new Dictionary<AnimationCurve, string> { [beginning] = "first Jump entry", [later] = "second Jump entry", [forward] = "JumpForward entry" };
        var curves = Make<BallCurves>("BallCurves");
        // Jump appears twice and JumpDown not at all, so the printout shows which duplicate wins
        // and what a missing action gives.
        curves.entries = new[]
        {
            new BallCurves.Entry { action = BallActionType.Jump, curve = beginning },
            new BallCurves.Entry { action = BallActionType.Jump, curve = later },
            new BallCurves.Entry { action = BallActionType.JumpForward, curve = forward }
        };
        curves.gameObject.SendMessage("Awake");
        // Enum.GetValues yields all three actions in value order.
        foreach (BallActionType action in Enum.GetValues(typeof(BallActionType)))
        {
            AnimationCurve curve = curves.GetCurve(action);
            Console.WriteLine($"curve for {action}: {(curve == null ? "none" : curveNames[curve])}");
        }

        var splash = Make<SplashController>("Splash");
        splash.main = Make<Image>("MainImage");
        splash.small = Make<Image>("SmallImage");
        splash.endAnimationEvent += image => Console.WriteLine($"splash ended, handed on: {image.gameObject.name}");
        // SendMessage reaches the method even if it is private.
        splash.gameObject.SendMessage("EndSplasAnimationEvent");

        Console.WriteLine(new Beat(1.5f, 3));
        Console.WriteLine(new Beat(2f));

        LoadDatabases();
        var world = Make("World");
        // PrintDress prints each item's layer, to compare with this 8.
        world.layer = 8;
        MovableAccessories character = Character(CharacterId.Character1, world.transform);
        // Set before Start is sent, so it is in place for anything Start calls.
        character.OnCharacterDressedUp = () => Console.WriteLine("OnCharacterDressedUp ran");
        character.gameObject.SendMessage("Start");
        PrintDress(character);

        Accessories hand = character.handRightSpot;
        Transform spot = hand.Spot.transform;
        Transform part = hand.movableChilds[0].obj.transform;
        Console.WriteLine($"bounce start: spot {spot.localPosition}, part {part.localPosition}");
        character.Triggered();
        Console.WriteLine($"particle played: {hand.accHelper.particleTrigger.isPlaying}");
        // The stub's deltaTime is whatever is set here; at 0.02 seconds a frame, the 500-frame cap
        // below is 10 seconds.
        Time.deltaTime = 0.02f;
        int frame = 0;
        // Runs until every slot is idle again or 500 frames pass.
        for (; frame < 500 && character.accessoriesList.Any(slot => slot.moveType != AccessoriesMoveType.none); frame++)
        {
            // Noting the state before each Update finds the frame where the right hand turns from
            // move to moveBack.
            AccessoriesMoveType before = hand.moveType;
            character.gameObject.SendMessage("Update");
            if (before == AccessoriesMoveType.move && hand.moveType == AccessoriesMoveType.moveBack)
            {
                Console.WriteLine($"bounce turns at frame {frame}: spot {spot.localPosition}, part {part.localPosition}");
            }
        }
        Console.WriteLine($"bounce ends at frame {frame}: spot {spot.localPosition}, part {part.localPosition}");
        // Direction normalises both vectors, so equal printouts mean the hand faces the centre.
        Console.WriteLine($"right hand faces {Direction(spot.rotation * Vector3.forward)}, centre lies towards {Direction(character.center.position - spot.position)}");

        Animator eyes = character.eyeAnimator;
        // Closing twice and then opening wide shows how the two eye bools stand after each call.
        foreach (var call in new Action[] { character.CloseEye, character.CloseEye, character.WideOpenEye })
        {
            call();
            Console.WriteLine($"{call.Method.Name}: closeEye {eyes.GetBool("closeEye")}, wideOpenEye {eyes.GetBool("wideOpenEye")}");
        }

        // Kept to check afterwards; the stub's == reports a destroyed object as null.
        GameObject oldHat = character.headSpot.instancedObject;
        MovableAccessories.hatAccesorySelected = HatId.Hat2;
        MovableAccessories.handAccesorySelected = HandId.Hand2;
        // Start is called directly with Hat2, Hand2 and this flag set, and the printouts show what
        // it then dresses.
        character.isSpawnNeededForCharCustomizationSelection = true;
        character.Start();
        // Lists the names of every child left under the head spot, showing how many hats it holds.
        Console.WriteLine($"preview: old hat gone {oldHat == null}, head spot holds {string.Join(", ", character.headSpot.Spot.transform.Cast<Transform>().Select(t => t.gameObject.name))}");
        PrintDress(character);

        // Character2 is not in the save; the line below counts its dressed slots and its head spot
        // children.
        MovableAccessories stranger = Character(CharacterId.Character2, world.transform);
        stranger.Start();
        Console.WriteLine($"{stranger.thisCharacter}, not in the save: items {stranger.accessoriesList.Count(slot => slot.instancedObject != null)}, head spot children {stranger.headSpot.Spot.transform.Cast<Transform>().Count()}");
    }

    static void PrintDress(MovableAccessories character)
    {
        var slots = new Dictionary<string, Accessories> { ["head"] = character.headSpot, ["face"] = character.faceSpot, ["left hand"] = character.handLeftSpot, ["right hand"] = character.handRightSpot };
        foreach (var slot in slots)
        {
            GameObject item = slot.Value.instancedObject;
            Transform spot = slot.Value.Spot.transform;
            // A slot prints as empty when its instancedObject is null, which by the stub's ==
            // includes a destroyed one.
            Console.WriteLine(item == null ? $"{slot.Key}: empty" :
                $"{slot.Key}: {item.name} at {spot.localPosition}, scale {spot.localScale}, rotation {spot.localRotation}; item rotation {item.transform.localRotation}, scale {item.transform.localScale}, layer {item.layer}, tint {item.GetComponent<Renderer>().material.color}");
        }
        Animator animator = character.animator;
        Console.WriteLine($"animator: accHeadB {animator.GetBool("accHeadB")}, accFaceB {animator.GetBool("accFaceB")}, accHandB {animator.GetBool("accHandB")}");
        // objToHide[0] is the Hair object; inactive means it was hidden.
        Console.WriteLine($"hair hidden: {!character.headSpot.objToHide[0].activeSelf}, eye colour {character.colorWithFloatList[0].material.color}");
    }

    /// <summary>
    /// Normalises through the implicit conversion to System.Numerics; (0, 0, 2) prints (0.00, 0.00,
    /// 1.00), and a zero vector gives NaN.
    /// </summary>
    static string Direction(Vector3 v)
    {
        N.Vector3 unit = N.Vector3.Normalize(v);
        return $"({unit.X:F2}, {unit.Y:F2}, {unit.Z:F2})";
    }
}
