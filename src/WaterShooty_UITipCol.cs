/*
 * Pooled "not enough coins" tip: each spawn resets it to the local origin, eases it 500 units up
 * over one second, then despawns it to the Tips pool.
 */
using DG.Tweening;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public class WaterShooty_UITipCol : MonoBehaviour
{
    Text txt;

    private void OnEnable()
    {
        txt = GetComponent<Text>();
        txt.text = "金币不足";
        transform.localPosition = Vector3.zero;
        transform.DOLocalMoveY(transform.localPosition.y + 500f, 1).SetEase(Ease.OutCirc).OnComplete(delegate 
        {
            PoolManager.Pools["Tips"].Despawn(transform);
        });
    }
}
