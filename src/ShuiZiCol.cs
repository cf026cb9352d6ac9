using PathologicalGames;
using UnityEngine;

public class ShuiZiCol : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    private void OnEnable()
    {
        // Each spawn from the pool despawns itself one second later.
        Invoke("DespawnObj", 1);
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void DespawnObj()
    {
        PoolManager.Pools["Pool"].Despawn(transform);
    }
}
