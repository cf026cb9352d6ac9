using UnityEngine;

/// <summary>
/// On each player prefab: aims at the nearest active enemy and runs the invincibility down.
/// </summary>
public class PlayerCol : MonoBehaviour
{
    public Transform Enemy;
    public float maxNuQiZhi = 10;
    public float XuLiTime;

    private void Update()
    {
        XuLiTime = XuLiTime > Time.deltaTime ? XuLiTime - Time.deltaTime : 0;

        Enemy = null;
        Transform enemys = GameObject.Find("Enemys").transform;
        for (int i = 0; i < enemys.childCount; i++)
        {
            Transform enemy = enemys.GetChild(i);
            if (enemy.gameObject.activeSelf && (Enemy == null || (enemy.position - transform.position).magnitude < (Enemy.position - transform.position).magnitude))
            {
                Enemy = enemy;
            }
        }
    }

    /// <summary>
    /// Opens the invincibility for its full length.
    /// </summary>
    public void OpenSan()
    {
        XuLiTime = maxNuQiZhi;
    }

    /// <summary>
    /// Sets the player back to the start of a round.
    /// </summary>
    public void InitInfo()
    {
        XuLiTime = 0;
        transform.position = Vector3.zero;
    }
}
