/*
 * Shows a tutorial arrow at one of four fixed spots, rotated to point one of four ways. It fades
 * in on set, and on delete it fades out before destroying itself.
 */
using UnityEngine;
using DG.Tweening;

public class TutorialArrow : MonoBehaviour
{
    public enum POSITION
    {
        TOP = 0,
        RIGHT,
        LEFT,
        DOWN,
    }
    public enum DIRECTION
    {
        TOP = 0,
        RIGHT,
        LEFT,
        DOWN,
    }


    void Start()
    {
        // Forces unit local scale when the object first updates.
        transform.localScale = new Vector3(1f, 1f, 1f);
    }

    public void set(POSITION pos, DIRECTION dir)
    {
        transform.position = _convertPosToVec(pos);
        _setDirection(dir);
    }

    void _setDirection(DIRECTION dir)
    {
        // Rotates about z, with TOP at 90°, LEFT at 180° and DOWN at 270°. RIGHT and any other
        // value fall to the default 0°.
        float rot_z = 0f;
        switch (dir)
        {
            case DIRECTION.TOP: rot_z = 90f; break;
            case DIRECTION.LEFT: rot_z = 180f; break;
            case DIRECTION.DOWN: rot_z = 270f; break;
            default: rot_z = 0f; break;
        }
        transform.rotation = Quaternion.Euler(0f, 0f, rot_z);
        transform.GetComponent<SpriteRenderer>().DOFade(1f, 0.3f);
    }

    Vector3 _convertPosToVec(POSITION pos)
    {
        // Positions are world coordinates, and a value outside the enum leaves the origin.
        Vector3 result_vec = new Vector3(0f, 0f, 0f);
        switch (pos)
        {
            case POSITION.TOP: result_vec = new Vector3(0f, 0.6f, 0f); break;
            case POSITION.RIGHT: result_vec = new Vector3(1.1f, -0.65f, 0f); break;
            case POSITION.LEFT: result_vec = new Vector3(-1.1f, -0.65f, 0f); break;
            case POSITION.DOWN: result_vec = new Vector3(0f, -0.6f, 0f); break;
            default:
                break;
        }
        return result_vec;
    }

    /// <summary>
    /// Fades out over 0.3 s and destroys the object only when the fade completes.
    /// </summary>
    public void delete()
    {
        transform.GetComponent<SpriteRenderer>().DOFade(0f, 0.3f).OnComplete(() =>
        {
            Destroy(this.gameObject);
        });
    }
}
