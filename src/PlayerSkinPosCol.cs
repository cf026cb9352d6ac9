using UnityEngine;

/// <summary>
/// The preview model: among its children, named by id, shows the one skin (ids from 2000) and the
/// one gun (ids from 1000) chosen.
/// </summary>
public class PlayerSkinPosCol : MonoBehaviour
{
    public void ChangeSkin(int id)
    {
        ShowModel(id, 2000);
    }

    public void ChangeWeapon(int id)
    {
        ShowModel(id, 1000);
    }

    private void ShowModel(int id, int firstId)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            int childId = int.Parse(transform.GetChild(i).name);
            if (childId / 1000 * 1000 == firstId)
            {
                transform.GetChild(i).gameObject.SetActive(childId == id);
            }
        }
    }
}
