/*
 * Shows the saved money on a Text and, when the saved amount changes, counts the shown number
 * toward the new amount over duration seconds. Update polls GameMoney every frame and restarts the
 * count from whatever is on screen, and ExecTextChange advances it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameMoneyText : MonoBehaviour
{
    Text selfText;

    private decimal from;
    private decimal to;
    private string textBefore = string.Empty;
    private string textAfter = string.Empty;

    // 現在の金額
    private decimal currentNum;

    // 変化にかける時間
    private float duration = 0.5f;

    // カウントタイマー
    private float timer;

    // 変化が終了しているかどうか
    private bool isEnd = true;

    void Start()
    {
        selfText = GetComponent<Text>();
        currentNum = GameMoney.Get();
        to = currentNum;
        UpdateText();
    }

    void Update()
    {
        if (to != GameMoney.Get())
        {
            to = GameMoney.Get();
            from = currentNum;
            timer = 0f;
            isEnd = false;
        }
        ExecTextChange();
    }

    private void ExecTextChange()
    {
        // 終了済みなら何もしない
        if (isEnd)
        {
            return;
        }

        // timer を加算
        timer += Time.deltaTime;

        // targetValue に経過割合 / duration を乗算して現在の値を求める
        if (timer >= duration)
        {
            // Once the time is up, the exact target is shown, so float rounding in the
            // interpolation never remains on screen.
            currentNum = to;
        }
        else
        {
            var old = currentNum;
            // Interpolates through float and then floors the result. The two checks below force a
            // step of at least 1 toward the target on each frame. For example, going from 0 to 3
            // with 16 ms frames first computes 0, so the display still shows 1, 2 and then 3.
            currentNum = System.Math.Floor(from + (decimal)((float)(to - from) * (timer / duration)));
            if (to > currentNum && old >= currentNum)
            {
                currentNum = old + 1;
            }
            if (to < currentNum && old <= currentNum)
            {
                currentNum = old - 1;
            }
        }

        // targetValue と 表示用の値が一致したら完了
        if (currentNum == to)
        {
            timer = duration;
            isEnd = true;
        }
        UpdateText();
    }

    private void UpdateText()
    {
        selfText.text = textBefore + NumStringConverter.NumConvertToDispString(currentNum) + textAfter;
    }

    public void SetDuration(float d)
    {
        duration = d;
    }
}
