/*
 * Holds the saved characters and answers lookups by character id. Awake makes the component the
 * shared Instance, so lookups through Instance need Awake to have run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CharacterSave
{
    public CharacterId id;
    public HatAccesory hatAccesory = new HatAccesory();
    public HandAccesory handAccesory = new HandAccesory();
}

/// <summary>
/// The player's save: the characters owned and what each one wears.
/// </summary>
public class SaveManager : MonoBehaviour
{
    public static SaveManager Instance;

    public List<CharacterSave> ownedCharacters = new List<CharacterSave>();

    private void Awake()
    {
        Instance = this;
    }

    public bool HasOwnedCharacter(CharacterId id)
    {
        return ownedCharacters.Exists(character => character.id == id);
    }

    public CharacterSave GetCharacter(CharacterId id)
    {
        // Null when the id is not owned; with duplicate ids the first saved entry wins.
        return ownedCharacters.Find(character => character.id == id);
    }
}
