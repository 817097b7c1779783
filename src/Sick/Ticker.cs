/*
 * Animates one on-screen notice through a full cycle. It appears off to the right at a row set by
 * the shared TickerManager, slides in while its background fades up, stays about three seconds,
 * then slides back out, fades and destroys itself. Its row comes from the manager's showing_count
 * at creation. Leaving raises the manager's delete_count, which slide uses to move a remaining
 * notice up. The state field gates these steps, so only a notice that has finished entering can
 * slide or leave.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Sick {
public class Ticker : MonoBehaviour {
    public enum STATE {
        BIGINING,
        SHOWING,
        SLIDING,
        FINISING,
    }
    public STATE state;
    //ティッカーの管理クラス
    private TickerManager tickerManager;
    //座標などを制御するレクトトランスフォーム
    private RectTransform rectTransform;
    //背景色
    private Image bg;
    //ティッカーの位置情報
    private int show_id;
    //更新間隔カウンター
    private float update_interval_count;

    //更新間隔秒数
    private readonly float UPDATE_INTERVAL_SEC = 3f;
    //初期表示位置
    private readonly float FROM_X = 600;
    //最終表示位置
    private readonly float TO_X = 132.5f;
    //想定透明度最大
    private float alpha_max = 0.7f;
    //背景色変更アニメーション秒数
    private float alpha_duration = 0.5f;
    //表示アニメーション秒数
    private float appear_duration = 0.5f;

    private void Awake() {
        this.tickerManager = FindObjectOfType<TickerManager> ();
        //表示位置を取得
        this.show_id = tickerManager.showing_count;
        this.state = STATE.BIGINING;

        //現在位置をセット
        this.rectTransform = transform.GetComponent<RectTransform>();
        // A zero duration places the notice at its start point at once, before Start runs the
        // entrance tween.
        rectTransform.DOAnchorPos(new Vector2(FROM_X, tickerManager.convertYPosition(show_id)), 0f);

        this.bg = this.gameObject.GetComponent<Image>();
        bg.DOFade(0,0);
    }

    private void Start () {
        _show();
    }

    private void Update () {
        //1回目に表示されているもの
        if (tickerManager.showing_count == 1) {
            this.show_id = 0;
        }

        //一定秒数経ったら次へ
        update_interval_count += Time.deltaTime;
        // Past the interval this fires every frame, but _destroy proceeds only from SHOWING. It
        // therefore runs once, and a notice that is still sliding is retried on later frames.
        if (update_interval_count > UPDATE_INTERVAL_SEC) {
            //次のものにして、右に消えて行く
            _destroy();
        }

    }


    private void _show () {
        rectTransform.DOAnchorPos(new Vector2(TO_X, tickerManager.convertYPosition(show_id)), appear_duration).OnComplete(() => {
            this.state = STATE.SHOWING;
        });
        bg.DOFade(alpha_max,alpha_duration);
    }

    /// <summary>
    /// Showing中の時に次に表示されるアラートが削除されていたら、少し上にスライド上昇する
    /// </summary>
    public void slide () {
        if (state != STATE.SHOWING) {
            //何か変な時は処理しない
            return;
        }
        this.state = STATE.SLIDING;
        // Moves up by the manager's whole delete_count. For example, row 3 with delete_count 2
        // becomes row 1.
        this.show_id = show_id - tickerManager.delete_count;

        //下に表示
        rectTransform.DOAnchorPosY
        (tickerManager.convertYPosition(show_id), 0.3f).OnComplete(() => {
            this.state = STATE.SHOWING;
        });
    }

    private void _destroy () {
        if (state != STATE.SHOWING) {
            //何か変な時は処理しない
            return;
        }
        this.state = STATE.FINISING;

        //デストロイするor居なくなったのをチェックしてそれに合わせて滑り込ませる
        tickerManager.delete_count++;

        //背景透明化（ついでに中身も消えて行く)
        bg.DOFade(0,alpha_duration);

        // The object is destroyed only when the slide-out tween completes, after FINISING has
        // blocked further slides.
        rectTransform.DOAnchorPosX(FROM_X, appear_duration).OnComplete(() => {
            Destroy(this.gameObject);
        });

    }

}
}
