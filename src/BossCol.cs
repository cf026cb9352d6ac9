/*
 * Holds a boss's hit points, set to 100 unless changed in the scene.
 */
using UnityEngine;

public class BossCol : MonoBehaviour
{
    public int Hp = 100;
}
