/*
 * Dresses a character with hat and hand accessories taken from its save data, or from the static
 * selections during customization, places each on a spot aligned for this character, and bounces
 * those spots on demand. Start destroys previously spawned items, then GetData picks prefabs and
 * aligns spots, and Init rebuilds accessoriesList and spawns the prefabs; Init must follow GetData
 * because it spawns whatever Prefab each slot holds at that moment. Triggered picks a random
 * target and puts idle slots into the move state. Update eases each spot toward that target, then
 * back to its recorded rest position, and finally returns the slot to none.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One accessory slot: the prefab to spawn, the spot it is parented under, the parts it hides, and
/// the bounce settings and state that Triggered and Update share.
/// </summary>
[Serializable]
public class Accessories
{
    /// <summary>
    /// Init sets this false for the four fixed slots and true for extraObjectsToMove; only slots
    /// with it false get a prefab spawned.
    /// </summary>
    [HideInInspector]
    public bool notCloth = true;
    public bool movable;
    public bool rotateToCenter;
    [HideInInspector]
    public GameObject Prefab;
    [HideInInspector]
    public GameObject instancedObject;
    public GameObject[] objToHide;
    [Space]
    public GameObject Spot;
    [HideInInspector]
    public AccessoriesMoveType moveType;

    [HideInInspector]
    public Vector3 origPos;
    [HideInInspector]
    public Quaternion origRot;
    [HideInInspector]
    public Vector3 newPos;
    /// <summary>
    /// Lerp rate, multiplied by Time.deltaTime, for the move phase; _springSpeed holds the value
    /// drawn when a bounce starts.
    /// </summary>
    public Vector2 springSpeed = new Vector2(30, 50);
    /// <summary>
    /// Random range for _speed, the Lerp rate of the moveBack phase, drawn when the move phase
    /// reaches its target.
    /// </summary>
    public Vector2 springBackTime;
    [HideInInspector]
    public float _speed;
    [HideInInspector]
    public float _springSpeed;
    [Header("X-axis move range")]
    public Vector2 XRange;
    [Header("Y-axis move range")]
    public Vector2 YRange;
    [Header("Z-axis move range")]
    public Vector2 ZRange;
    /// <summary>
    /// Rebuilt by Init from the spawned item's AccessoryColorHelper movables, skipping null
    /// entries.
    /// </summary>
    public List<MovableChilds> movableChilds = new List<MovableChilds>();
    [HideInInspector]
    public AccessoryColorHelper accHelper;
}

public class MovableAccessories : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance shares them; GetData reads these instead of the save when
    /// isSpawnNeededForCharCustomizationSelection is set.
    /// </summary>
    public static HatId hatAccesorySelected;
    public static HandId handAccesorySelected;
    public CharacterId thisCharacter;
    [HideInInspector]
    public GameObject eyeLeft;
    [HideInInspector]
    public GameObject eyeRight;

    /// <summary>
    /// Weight passed to Quaternion.Lerp from origRot toward the rotation facing center: 0 keeps the
    /// rest rotation and 1 faces center fully. The right fader applies to handRightSpot and the
    /// left one to every other rotating slot.
    /// </summary>
    public float handLeftRotationFader = 1.0f;
    public float handRightRotationFader = 1.0f;

    public Transform center;
    public Accessories headSpot;
    public Accessories faceSpot;
    public Accessories handLeftSpot;
    public Accessories handRightSpot;
    [SerializeField]
    public List<Accessories> extraObjectsToMove = new List<Accessories>();

    [HideInInspector]
    public List<Accessories> accessoriesList = new List<Accessories>();

    /// <summary>
    /// Invoked at the end of Start once accessories are spawned and colored; it starts as an empty
    /// delegate.
    /// </summary>
    public Action OnCharacterDressedUp = () => { };

    public List<ColorWithFloat> colorWithFloatList;

    public Animator animator;
    public Animator eyeAnimator;

    private bool faceAnim;
    private const string animFaceTrig = "accFaceT";
    private const string animFaceBool = "accFaceB";

    private bool headAnim;
    private const string animHeadTrig = "accHeadT";
    private const string animHeadBool = "accHeadB";

    private bool handAnim;
    private const string animHandTrig = "accHandT";
    private const string animHandBool = "accHandB";

    [HideInInspector]
    public List<GameObject> objectList = new List<GameObject>();

    /// <summary>
    /// Update does nothing while this is false; Start sets it back to true.
    /// </summary>
    public bool move = true;

    [NonSerialized]
    public bool isSpawnNeededForCharCustomizationSelection;

    /// <summary>
    /// Holds the instance most recently spawned by Init.
    /// </summary>
    private GameObject spawnedObject;

    public void Start()
    {
        // The three accessory bools are cleared first, so only items spawned in this call set them
        // back to true.
        animator.SetBool(animHandBool, false);
        animator.SetBool(animHeadBool, false);
        animator.SetBool(animFaceBool, false);

        // Falls back to the Eyes child under Base/Bottom when no eye animator is assigned.
        if (eyeAnimator == null && transform.Find("Base/Bottom/Eyes") != null)
        {
            eyeAnimator = transform.Find("Base/Bottom/Eyes").GetComponent<Animator>();
        }

        // Runs before the ownership check, so characters that are not owned still get their eye
        // colors.
        ColorizeCharacterEye();

        //экономим ресурсы, если неоткрыт - то выходим, аксы не нужны
        if (!SaveManager.Instance.HasOwnedCharacter(thisCharacter))
        {
            return;
        }

        //очищаем массив предметов, которые уже были на моделе
        for (int i = 0; i < accessoriesList.Count; i++)
        {
            // Destroys instances from a previous dressing, so running Start again does not stack
            // new items on the spots.
            if (accessoriesList[i].instancedObject != null)
            {
                Destroy(accessoriesList[i].instancedObject);
            }
        }

        GetData();//получаем данные о нужных предметах
        Init();

        foreach (var spot in accessoriesList)
        {
            // Tints each spawned item with the first eye color entry.
            ColorizeAccessoriesToMatchEyeColors(spot);
        }

        if (transform.parent != null)
        {
            WorldMapController.SetLayerRecursive(gameObject, transform.parent.gameObject.layer);
        }

        if (OnCharacterDressedUp != null)
        {
            OnCharacterDressedUp();
        }

        move = true;
    }

    private void ColorizeCharacterEye()
    {
        if (colorWithFloatList.Count == 0) { return; }
        AccessoryColorHelper.Colorize(colorWithFloatList);
    }

    /// <summary>
    /// Colors a spawned item with the first entry of colorWithFloatList, but only when the item
    /// carries an AccessoryColorHelper and the list has entries.
    /// </summary>
    void ColorizeAccessoriesToMatchEyeColors(Accessories spot)
    {
        if (spot.instancedObject != null)
        {
            AccessoryColorHelper helper = spot.instancedObject.GetComponent<AccessoryColorHelper>();
            if (helper != null)
            {
                if (colorWithFloatList.Count == 0) { return; }
                Color newColor = colorWithFloatList[0].color;
                helper.Colorize(newColor);
            }
        }
    }

    /// <summary>
    /// Prefabs are cleared and hidden parts shown first so a slot whose item was removed ends up
    /// empty rather than keeping the old one, and no part stays hidden by a hat taken off.
    /// </summary>
    public void GetData()
    {
        headSpot.Prefab = null;
        faceSpot.Prefab = null;
        handLeftSpot.Prefab = null;
        handRightSpot.Prefab = null;
        for (int i = 0; i < headSpot.objToHide.Length; i++)
        {
            if (headSpot.objToHide[i] != null)
            {
                headSpot.objToHide[i].SetActive(true);
            }
        }

        var characterSave = SaveManager.Instance.GetCharacter(thisCharacter);
        HatId hatId = HatId.None;
        HandId handId = HandId.None;

        // During customization the static selections replace the saved hat and hand.
        if (!isSpawnNeededForCharCustomizationSelection)
        {
            hatId = characterSave.hatAccesory.hatId;
            handId = characterSave.handAccesory.handId;
        }
        else
        {
            hatId = hatAccesorySelected;
            handId = handAccesorySelected;
        }

        // With None no prefab is set, so the slot stays empty after the reset above.
        if (hatId != HatId.None)
        {
            var hat = AccesoriesDatabase.Instance.GetHat(hatId);
            headSpot.Prefab = hat.Prefab;
            // The parts shown above are hidden again only while the hat asks for it.
            if (hat.hideCharaterParts)
            {
                for (int i = 0; i < headSpot.objToHide.Length; i++)
                {
                    if (headSpot.objToHide[i] != null)
                    {
                        headSpot.objToHide[i].SetActive(false);
                    }
                }
            }
            // Moves the head spot to the placement listed for this hat on this character.
            AlignSpot(headSpot.Prefab, AccesoryType.Hat, hatId);
        }

        // Both hands come from one hand entry. The first AlignSpot runs while the right Prefab is
        // still null from the reset, so it positions only the left spot, and the second call
        // positions both.
        if (handId != HandId.None)
        {
            handLeftSpot.Prefab = AccesoriesDatabase.Instance.GetHand(handId).PrefabLeftHand;
            AlignSpot(handLeftSpot.Prefab, AccesoryType.Hand, HatId.None, FaceId.None, handId);

            handRightSpot.Prefab = AccesoriesDatabase.Instance.GetHand(handId).PrefabRightHand;
            AlignSpot(handRightSpot.Prefab, AccesoryType.Hand, HatId.None, FaceId.None, handId);
        }
    }

    /// <summary>
    /// Finds the first alignment entry for thisCharacter, or returns without changes if there is
    /// none. It then copies position, scale and Euler rotation from each group that lists the given
    /// id onto the matching spot. The inner break leaves only the id loop and the outer loop keeps
    /// going, so when several groups list the id, the last one wins.
    /// </summary>
    void AlignSpot(GameObject prefab, AccesoryType accType, HatId hatId = HatId.None, FaceId faceId = FaceId.None, HandId handId = HandId.None)
    {
        var alignmentList = AlignmentDatabase.Instance.entryList;
        AlignmentDatabase.Entry alignment = null;
        foreach (var item in alignmentList)
        {
            if (item.id == thisCharacter)
            {
                alignment = item;
                break;
            }
        }
        if (alignment == null)
        {
            return;
        }
        GroupObject group = null;
        foreach (var item in alignment.groupList)
        {
            switch (accType)
            {
                case AccesoryType.Hat:
                    foreach (var h in item.hatList)
                    {
                        if (hatId == h)
                        {
                            group = item;
                            headSpot.Spot.transform.localPosition = group.transform.pos;
                            headSpot.Spot.transform.localScale = group.transform.scale;
                            headSpot.Spot.transform.localRotation = Quaternion.Euler(group.transform.rot);
                            break;
                        }
                    }
                    break;
                case AccesoryType.Face:
                    foreach (var f in item.faceList)
                    {
                        if (faceId == f)
                        {
                            group = item;
                            faceSpot.Spot.transform.localPosition = group.transform.pos;
                            faceSpot.Spot.transform.localScale = group.transform.scale;
                            faceSpot.Spot.transform.localRotation = Quaternion.Euler(group.transform.rot);
                            break;
                        }
                    }
                    break;
                case AccesoryType.Hand:
                    foreach (var hd in item.handList)
                    {
                        if (handId == hd)
                        {
                            group = item;
                            if (handLeftSpot.Prefab != null)
                            {
                                handLeftSpot.Spot.transform.localPosition = group.transform.pos;
                                handLeftSpot.Spot.transform.localScale = group.transform.scale;
                                handLeftSpot.Spot.transform.localRotation = Quaternion.Euler(group.transform.rot);
                            }
                            if (handRightSpot.Prefab != null)
                            {
                                // The right hand reads transformHand rather than transform, so the
                                // two hands can be placed differently from one group.
                                handRightSpot.Spot.transform.localPosition = group.transformHand.pos;
                                handRightSpot.Spot.transform.localScale = group.transformHand.scale;
                                handRightSpot.Spot.transform.localRotation = Quaternion.Euler(group.transformHand.rot);
                            }
                            break;
                        }
                    }
                    break;
            }
        }
    }

    public void Init()
    {
        // Clearing first keeps repeated calls from adding the slots twice.
        accessoriesList.Clear();

        accessoriesList.Add(headSpot);
        accessoriesList.Add(faceSpot);
        accessoriesList.Add(handLeftSpot);
        accessoriesList.Add(handRightSpot);

        for (int i = 0; i < accessoriesList.Count; i++)
        {
            // The fixed slots may spawn, while extras are added below with notCloth true so the
            // spawn loop skips them.
            accessoriesList[i].notCloth = false;
        }

        if (extraObjectsToMove.Count > 0)
        {
            for (int i = 0; i < extraObjectsToMove.Count; i++)
            {
                extraObjectsToMove[i].notCloth = true;
                accessoriesList.Add(extraObjectsToMove[i]);
            }
        }

        for (int i = 0; i < accessoriesList.Count; i++)
        {
            if (accessoriesList[i].Prefab != null && !accessoriesList[i].notCloth)
            {
                // A slot without a spot uses its own prefab as the parent.
                if (accessoriesList[i].Spot == null)
                {
                    accessoriesList[i].Spot = accessoriesList[i].Prefab;
                }

                // The instance is parented to the spot and zeroed locally, so the spot's transform
                // set by AlignSpot alone decides where the item sits.
                spawnedObject = Instantiate(accessoriesList[i].Prefab, accessoriesList[i].Spot.transform, false);
                spawnedObject.transform.localPosition = Vector3.zero;
                spawnedObject.transform.localRotation = Quaternion.identity;
                objectList.Add(spawnedObject);

                // A fresh instance can never equal the stored one, so this runs for every spawned
                // item, setting that slot's animator bool and trigger; both hands share the same
                // pair.
                if (accessoriesList[i].instancedObject == null || accessoriesList[i].instancedObject != spawnedObject)
                {
                    if (accessoriesList[i] == handLeftSpot || accessoriesList[i] == handRightSpot)
                    {
                        animator.SetBool(animHandBool, true);
                        animator.SetTrigger(animHandTrig);
                    }
                    if (accessoriesList[i] == headSpot)
                    {
                        animator.SetBool(animHeadBool, true);
                        animator.SetTrigger(animHeadTrig);
                    }
                    if (accessoriesList[i] == faceSpot)
                    {
                        animator.SetBool(animFaceBool, true);
                        animator.SetTrigger(animFaceTrig);
                    }
                }

                accessoriesList[i].instancedObject = spawnedObject;
                accessoriesList[i].accHelper = accessoriesList[i].instancedObject.GetComponent<AccessoryColorHelper>();

                accessoriesList[i].movableChilds.Clear();
                // Child movables are gathered from the helper on the spawned item.
                if (accessoriesList[i].accHelper.movables.Count > 0)
                {
                    for (int j = 0; j < accessoriesList[i].accHelper.movables.Count; j++)
                    {
                        if (accessoriesList[i].accHelper.movables[j] != null)
                        {
                            // Records each child's rest position before any bounce; movableChilds,
                            // cleared above, holds only this item's children.
                            accessoriesList[i].accHelper.movables[j].origPos =
                                accessoriesList[i].accHelper.movables[j].obj.transform.localPosition;

                            accessoriesList[i].movableChilds.Add(accessoriesList[i].accHelper.movables[j]);
                        }
                    }
                }

                if (accessoriesList[i] == handRightSpot)
                {
                    accessoriesList[i].Spot.transform.localScale = new Vector3(accessoriesList[i].Spot.transform.localScale.x,
                    accessoriesList[i].Spot.transform.localScale.y,
                    accessoriesList[i].Spot.transform.localScale.z);
                    Quaternion localRot = spawnedObject.transform.localRotation;
                    // The right-hand item is turned 90 degrees about its local Z axis.
                    localRot.eulerAngles = new Vector3(0, 0, 90);
                    spawnedObject.transform.localRotation = localRot;
                }

                if (accessoriesList[i] == handLeftSpot)
                {
                    accessoriesList[i].Spot.transform.localScale = new Vector3(accessoriesList[i].Spot.transform.localScale.x,
                    accessoriesList[i].Spot.transform.localScale.y,
                    accessoriesList[i].Spot.transform.localScale.z);
                    Quaternion localRot = spawnedObject.transform.localRotation;
                    // When both hands share one prefab, the left copy turns 90 degrees like the
                    // right one and is mirrored by taking the spot's scale with Y negated: a spot
                    // scale of (1,1,1) gives (1,-1,1). With separate prefabs it turns -90 degrees
                    // and is not mirrored.
                    localRot.eulerAngles = new Vector3(0, 0, (handLeftSpot.Prefab == handRightSpot.Prefab) ? 90 : -90);
                    spawnedObject.transform.localRotation = localRot;
                    if (handLeftSpot.Prefab == handRightSpot.Prefab)
                    {
                        spawnedObject.transform.localScale = new Vector3(handLeftSpot.Spot.transform.localScale.x, -handLeftSpot.Spot.transform.localScale.y, handLeftSpot.Spot.transform.localScale.z);
                    }
                }
                // Rest pose is taken after alignment, so each bounce returns the spot to its
                // aligned place.
                accessoriesList[i].origRot = accessoriesList[i].Spot.transform.localRotation;
                accessoriesList[i].origPos = accessoriesList[i].Spot.transform.localPosition;
            }
        }
    }

    /// <summary>
    /// Starts a bounce on each slot that has a prefab, is movable and is idle; slots already moving
    /// are skipped, so repeated triggers do not restart a bounce in progress.
    /// </summary>
    public void Triggered()
    {
        for (int i = 0; i < accessoriesList.Count; i++)
        {
            var item = accessoriesList[i];
            if (item.Prefab != null && item.movable && item.moveType == AccessoriesMoveType.none)
            {
                item._springSpeed = UnityEngine.Random.Range(item.springSpeed.x, item.springSpeed.x);//слишком быстрая анимы
                Vector3 startPos = item.Spot.transform.localPosition;
                // For example, a spot at (0,1,0) with XRange (-0.1,0.1), YRange (0.2,0.3) and
                // ZRange (0,0) gets a target such as (0.05,1.25,0).
                Vector3 newOffset = new Vector3(UnityEngine.Random.Range(item.XRange.x, item.XRange.y),
                                                UnityEngine.Random.Range(item.YRange.x, item.YRange.y),
                                                UnityEngine.Random.Range(item.ZRange.x, item.ZRange.y)
                                                );
                item.newPos = startPos + newOffset;

                if (item.movableChilds.Count > 0)
                {
                    for (int j = 0; j < item.movableChilds.Count; j++)
                    {
                        // Children's rest positions are read again at each trigger.
                        item.movableChilds[j].origPos = item.movableChilds[j].obj.transform.localPosition;
                        // Children move along their own right axis, reversed for the left hand so
                        // both hands swing outward from rest, with a distance drawn from YRange.
                        item.movableChilds[j].newPos = item.movableChilds[j].origPos + item.movableChilds[j].obj.transform.InverseTransformVector(item == handLeftSpot ?
                     -item.movableChilds[j].obj.transform.right : item.movableChilds[j].obj.transform.right) * UnityEngine.Random.Range(item.YRange.x, item.YRange.y);
                    }
                }

                accessoriesList[i].moveType = AccessoriesMoveType.move;

                // Plays the item's particle effect, if its helper has one.
                if (accessoriesList[i].accHelper.particleTrigger != null)
                {
                    accessoriesList[i].accHelper.particleTrigger.Play();
                }
            }
        }
    }

    void Update()
    {
        if (move)
        {
            for (int i = 0; i < accessoriesList.Count; i++)
            {
                var item = accessoriesList[i];
                if (item.instancedObject != null)
                {
                    if (item.moveType == AccessoriesMoveType.move)
                    {
                        // Each frame the Lerp covers the fraction deltaTime*_springSpeed of the
                        // remaining distance, for example 0.016*40=0.64. Vector3.Lerp clamps t to
                        // 1, so a larger product snaps straight to the target. The phase ends once
                        // the spot is within 0.01 of it.
                        if (Vector3.Distance(item.Spot.transform.localPosition, item.newPos) > 0.01f)
                        {
                            item.Spot.transform.localPosition = Vector3.Lerp(item.Spot.transform.localPosition, item.newPos, Time.deltaTime * item._springSpeed);

                            if (item.movableChilds.Count > 0)
                            {
                                for (int j = 0; j < item.movableChilds.Count; j++)
                                {
                                    item.movableChilds[j].obj.transform.localPosition = Vector3.Lerp(item.movableChilds[j].obj.transform.localPosition, item.movableChilds[j].newPos, Time.deltaTime * item._springSpeed);
                                }
                            }
                        }
                        else
                        {
                            // The return rate is drawn once per bounce, when the move target is
                            // reached.
                            item._speed = UnityEngine.Random.Range(item.springBackTime.x, item.springBackTime.y);
                            item.moveType = AccessoriesMoveType.moveBack;
                        }
                    }

                    // Checked in the same frame as the switch above, so the return starts with no
                    // idle frame.
                    if (item.moveType == AccessoriesMoveType.moveBack)
                    {
                        if (Vector3.Distance(item.Spot.transform.localPosition, item.origPos) > 0.01f)
                        {
                            item.Spot.transform.localPosition = Vector3.Lerp(item.Spot.transform.localPosition, item.origPos, Time.deltaTime * item._speed);

                            if (item.movableChilds.Count > 0)
                            {
                                for (int j = 0; j < item.movableChilds.Count; j++)
                                {
                                    item.movableChilds[j].obj.transform.localPosition = Vector3.Lerp(item.movableChilds[j].obj.transform.localPosition, item.movableChilds[j].origPos, Time.deltaTime * item._speed);
                                }
                            }
                        }
                        else
                        {
                            if (item.movableChilds.Count > 0)
                            {
                                for (int j = 0; j < item.movableChilds.Count; j++)
                                {
                                    // Children snap exactly to their rest positions, since easing
                                    // stops up to 0.01 short of them.
                                    item.movableChilds[j].obj.transform.localPosition = item.movableChilds[j].origPos;
                                }
                            }

                            // Back to none, so Triggered may start another bounce.
                            item.moveType = AccessoriesMoveType.none;
                        }
                    }

                    if (item.rotateToCenter)
                    {
                        // Runs every frame whatever the bounce state: the world look rotation is
                        // set first and then read back as a local rotation, so it can be blended
                        // from origRot.
                        item.Spot.transform.rotation = Quaternion.LookRotation(center.position - item.Spot.transform.position);
                        item.Spot.transform.localRotation = Quaternion.Lerp(item.origRot, item.Spot.transform.localRotation, item == handRightSpot ? handRightRotationFader : handLeftRotationFader);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each call flips the closeEye bool, so calls alternate between closing and opening.
    /// </summary>
    public void CloseEye()
    {
        if (eyeAnimator != null)
        {
            var b = eyeAnimator.GetBool("closeEye");
            eyeAnimator.SetBool("closeEye", !b);
        }
    }

    /// <summary>
    /// Each call flips the wideOpenEye bool, as CloseEye does for closeEye.
    /// </summary>
    public void WideOpenEye()
    {
        if (eyeAnimator != null)
        {
            var b = eyeAnimator.GetBool("wideOpenEye");
            eyeAnimator.SetBool("wideOpenEye", !b);
        }
    }
}
