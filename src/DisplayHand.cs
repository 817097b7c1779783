/*
 * Makes the object named "Hand" follow the mouse each frame and fades its sprite to fully
 * transparent at start.
 */
using UnityEngine;
using DG.Tweening;

public class DisplayHand : MonoBehaviour
{
    public GameObject Prefab;

    Vector3 clickPosition;
    public GameObject handObj;
    public SpriteRenderer hand;


    void Start () {
        handObj = GameObject.Find("Hand").gameObject;
        hand = handObj.transform.GetComponent<SpriteRenderer>();
        hand.DOFade(0.0f, 0.0f);
    }

    void Update () {
        handObj.SetActive(true);
        clickPosition = Input.mousePosition;

        // 座標(0, 0, 0)とカメラの距離。0だとエラーが出るので代入。
        clickPosition.z = 10f;
        // The hand is placed in world space under the cursor at that camera distance.
        handObj.transform.position = Camera.main.ScreenToWorldPoint(clickPosition);
    }
}
