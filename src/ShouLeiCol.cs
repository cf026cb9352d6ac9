using PathologicalGames;
using UnityEngine;

public class ShouLeiCol : MonoBehaviour
{
    public GameObject enemyPos;
    private GameObject Player;

    private Rigidbody rigid; //刚体  

    // Use this for initialization
    void Start()
    {
        rigid = GetComponent<Rigidbody>();
    }

    private void OnEnable()
    {
        Player = MonoSingleton<PlayingCol>.Instance.player;
        enemyPos = Player.GetComponent<PlayerCol>().Enemy.gameObject;
        // Each pool spawn re-reads the player's current enemy and sets a 3 s despawn for grenades
        // that never reach a boss.
        Invoke("DespawnShouLei", 3);
    }

    private void FixedUpdate()
    {
        // The target's height is replaced by the grenade's own, so it only turns horizontally.
        transform.LookAt(new Vector3(enemyPos.transform.position.x, transform.position.y, enemyPos.transform.position.z));

        // Moves 30 units per second; inside FixedUpdate, Time.deltaTime is the fixed step.
        rigid.MovePosition(rigid.position + transform.forward * 30 * Time.deltaTime);
    }

    // Update is called once per frame
    private void Update()
    {
    }

    /// <summary>
    /// Damage applies only while a round is playing, but the explosion, sound and despawn happen on
    /// any boss hit.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Boss")
        {
            if (MonoSingleton<PlayingCol>.Instance.isPlaying)
            {
                other.gameObject.GetComponent<BossCol>().Hp -= 10;
            }
            PoolManager.Pools["Pool"].Spawn("ShouLei_bao").gameObject.transform.position = transform.position;
            AudioManager.Instance.PlaySound(14, 1);
            DespawnShouLei();
        }
    }

    private void DespawnShouLei()
    {
        // Cancel the pending 3 s despawn and clear motion and gravity so the pooled instance starts
        // afresh on its next spawn.
        CancelInvoke("DespawnShouLei");
        rigid.velocity = Vector3.zero;
        rigid.useGravity = false;
        PoolManager.Pools["Pool"].Despawn(transform);
    }
}
