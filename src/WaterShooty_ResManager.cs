using UnityEngine;

/// <summary>
/// Loads the player prefabs and the sprites from Resources.
/// </summary>
public class WaterShooty_ResManager : Singleton<WaterShooty_ResManager>
{
    public GameObject LoadPeople(string path)
    {
        return Resources.Load<GameObject>(path);
    }

    public Sprite LoadSprits(string name)
    {
        return Resources.Load<Sprite>("Sprites/" + name);
    }
}
