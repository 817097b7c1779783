/*
 * Bursts a particle from its spawn point, flies it into the stone position, then fades and
 * destroys it. Awake records both points and starts a DOTween chain linked by OnComplete: _spread,
 * _move, then _fade.
 */
using UnityEngine;
using DG.Tweening;

public class ThunderParticle : YellowParticle
{
    protected Vector3 stonePosition;
    protected Vector3 startPos;
    protected Vector3 spreadPos;

    void Awake()
    {
        stonePosition = GameObject.Find("EndPositions/StonePosition").transform.position;
        startPos = transform.position;
        _spread();
    }

    protected void _spread()
    {
        float offset = 0.2f;
        float offset_y = 0.4f;
        // Scatters within ±0.2 horizontally and ±0.4 vertically of the spawn point over 0.05 s,
        // with z fixed at 0.
        spreadPos = new Vector3(Random.Range(startPos.x - offset, startPos.x + offset), Random.Range(startPos.y - offset_y, startPos.y + offset_y), 0f);
        transform.DOMove(spreadPos, 0.05f).SetEase(Ease.Linear).OnComplete(_move);
    }

    protected void _move()
    {
        float offset = 0.1f;
        float target_x = Random.Range(stonePosition.x - offset, stonePosition.x + offset);
        // Waits 0.2 s, then reaches the stone's height within ±0.1 of its x in 0.5 s.
        transform.DOMove(new Vector3(target_x, stonePosition.y, 0f), 0.5f).SetEase(Ease.Linear).SetDelay(0.2f).OnComplete(_fade);
    }

    protected void _fade()
    {
        transform.GetComponent<SpriteRenderer>().DOFade(0f, 0.1f).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }
}
