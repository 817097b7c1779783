/*
 * Animates a sprite through three tweens, each started from the previous one's OnComplete: a quick
 * scatter near its spawn point, a delayed flight to a jittered point at the score marker, then a
 * fade and self-destroy.
 */
using UnityEngine;
using DG.Tweening;

public class YellowParticle : MonoBehaviour {

    protected Vector3 scorePosition;
    protected Vector3 targetPosition;

    protected Vector3 spreadPosition;

    void Start() {
        // Read once, so a score marker that moves later is not followed.
        scorePosition = GameObject.Find("EndPositions/ScorePosition").transform.position;
        targetPosition = transform.position;
        _spread();
    }

    protected void _spread() {
        float spreadX = 0.3f;
        float spreadY = 0.7f;
        // Z is forced to 0; from (1, 2) the scatter lands within x 0.7–1.3, y 1.3–2.7.
        spreadPosition = new Vector3(Random.Range(targetPosition.x - spreadX, targetPosition.x + spreadX), Random.Range(targetPosition.y - spreadY, targetPosition.y + spreadY), 0f);
        transform.DOMove(spreadPosition, 0.05f).SetEase(Ease.InExpo).OnComplete(_move);
    }
    
    protected void _move() {
        float spreadX = 0.3f;
        float rndX = Random.Range(scorePosition.x - spreadX, scorePosition.x + spreadX);

        // Only x is jittered, so every particle ends on the marker's exact height.
        transform.DOMove(new Vector3(rndX, scorePosition.y, 0f), 0.2f).SetEase(Ease.InExpo).SetDelay(0.2f).OnComplete(_fade);
    }

    protected void _fade() {
        transform.GetComponent<SpriteRenderer>().DOFade(0f, 0.1f).OnComplete(() => 
        {
            Destroy(gameObject);
        });
    }
}
