/*
 * Shows a looping tutorial gesture in which a hand sprite fades in at one corner, slides to
 * another, fades out and repeats. delete fades it away and destroys it. set places the start
 * point, picks the sprite and starts the loop. The four corners map to one of two coordinate
 * layouts chosen by is_horizontal.
 */
using UnityEngine;
using DG.Tweening;

public class TutorialHand : MonoBehaviour
{
    public enum POSITION
    {
        LEFT_TOP = 0,
        RIGHT_TOP = 1,
        LEFT_DOWN = 2,
        RIGHT_DOWN = 3,
    }

    //---------- public method ----------

    public void set(POSITION from_pos, POSITION to_pos, bool is_horizontal = true, bool is_flip = false)
    {
        // The start is written as a world position, while _setMove tweens to the target as a local
        // position.
        transform.position = _convertPosToVec(from_pos, is_horizontal);
        _setImage(is_flip);
        _setMove(_convertPosToVec(to_pos, is_horizontal));
    }

    void _setImage(bool is_flip)
    {
        // Without flip the left-hand sprite is loaded from Resources, and with flip the right-hand
        // one.
        if (!is_flip)
        {
            transform.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprite/tutorial/tutorial_hand_left");
        }
        else
        {
            transform.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprite/tutorial/tutorial_hand_right");
        }
        transform.GetComponent<SpriteRenderer>().DOFade(1f, 0.3f);
    }

    void _setMove(Vector3 to_vec)
    {
        // Loops forever with Restart. One cycle is a 0.3 s fade in, a 1 s linear move, a 0.3 s
        // fade out and a 0.5 s pause, 2.1 s in all.
        Sequence sequence = DOTween.Sequence().SetLoops(-1, LoopType.Restart);
        sequence.Append(transform.GetComponent<SpriteRenderer>().DOFade(1f, 0.3f));
        sequence.Append(transform.DOLocalMove(to_vec, 1f).SetEase(Ease.Linear));
        sequence.Append(transform.GetComponent<SpriteRenderer>().DOFade(0f, 0.3f));
        sequence.AppendInterval(0.5f);
    }

    public void delete()
    {
        transform.GetComponent<SpriteRenderer>().DOFade(0f, 0.3f).OnComplete(() =>
        {
            Destroy(this.gameObject);
        });
    }

    //---------- private method ----------
    Vector3 _convertPosToVec(POSITION pos, bool is_horizontal)
    {
        Vector3 result_vec = new Vector3(0f, 0f, 0f);
        // The horizontal layout spans x −1.14 to 1.1 and y −0.82 to −3.4, and the other spans x 0
        // to 2.2 and y 0.4 to −2.3. Unlisted values give the origin.
        if (is_horizontal)
        {
            switch (pos)
            {
                case POSITION.LEFT_TOP: result_vec = new Vector3(-1.14f, -0.82f, 0f); break;
                case POSITION.RIGHT_TOP: result_vec = new Vector3(1.1f, -0.82f, 0f); break;
                case POSITION.LEFT_DOWN: result_vec = new Vector3(-1.14f, -3.4f, 0f); break;
                case POSITION.RIGHT_DOWN: result_vec = new Vector3(1.1f, -3.4f, 0f); break;
                default:
                    break;
            }
        }
        else
        {
            switch (pos)
            {
                case POSITION.LEFT_TOP: result_vec = new Vector3(0f, 0.4f, 0f); break;
                case POSITION.RIGHT_TOP: result_vec = new Vector3(2.2f, 0.4f, 0f); break;
                case POSITION.LEFT_DOWN: result_vec = new Vector3(0f, -2.3f, 0f); break;
                case POSITION.RIGHT_DOWN: result_vec = new Vector3(2.2f, -2.3f, 0f); break;
                default:
                    break;
            }
        }
        return result_vec;
    }
}
