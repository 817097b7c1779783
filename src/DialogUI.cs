/*
 * Shows one dialog from a DialogManager.Param and removes itself once a button is pressed. render
 * fills or hides the title, image and message, then makes one copy of a template button for each
 * name. Each copy is sized by its label's length and coloured by whether it is the cancel button.
 * The dialog scales in, and the first click calls the callback with that button's label, then
 * scales the dialog out and destroys it. Awake must find the child objects before render runs.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class DialogUI : MonoBehaviour {

    Transform _container;
    Transform _title;
    Transform _image;
    Transform _message;
    Transform _button;

    void Awake () {
        _container = transform.Find("Container");
        _title = _container.Find("TitleText");
        _image = _container.Find("Image");
        _message = _container.Find("MessageText");
        _button = _container.Find("Button");
    }

    /// <summary>
    /// Render runs once per dialog, because each button click destroys the whole object.
    /// </summary>
    public void render (DialogManager.Param param) {
        //タイトル
        if (param.title != null)
            _title.GetComponent<Text>().text = param.title;
        else
            _title.gameObject.SetActive(false);

        //画像
        if (param.sprite != null) {
            _image.GetComponent<Image>().sprite = param.sprite;
        }
        else
            _image.gameObject.SetActive(false);

        //メッセージ
        if (param.message != null)
            _message.GetComponent<Text>().text = param.message;
        else
            _message.gameObject.SetActive(false);

        //ボタン
        for(int i = 0 ; i < param.buttonNames.Length ; i++)
        {
            // A new local is made on each pass, so every click listener passes its own label and
            // not the last one.
            string name = param.buttonNames[i];

            Transform button = _createButton();
            button.GetComponentInChildren<Text>().text = name;

            //文字数でfontsize変更
            if (name.Length >= 20) {
                button.GetComponentInChildren<Text>().fontSize = 60;
            }
            else if (name.Length >= 17) {
                button.GetComponentInChildren<Text>().fontSize = 70;
            }
            else if (name.Length >= 14) {
                button.GetComponentInChildren<Text>().fontSize = 80;
            }

            //キャンセルボタンの場合、色を変更
            if (i == param.cancel_index)
            {
                button.GetComponentInChildren<Text>().color = Pallete.WHITE;
                button.GetComponent<Image>().color = Pallete.RED;
            }
            else
            {
                button.GetComponentInChildren<Text>().color = Pallete.WHITE;
                button.GetComponent<Image>().color = Pallete.BLUE;
            }

            
            button.GetComponent<Button>().onClick.AddListener(() => {
                // Disabling every button on the first click stops a second callback while the hide
                // animation runs.
                foreach (Button b in _container.GetComponentsInChildren<Button>()) b.enabled = false;

                if (param.callback != null)
                    param.callback(name);

                _hide();

            });

            button.SetParent(_container, false);
            
        }
        // The template is hidden only after all copies are made, so the copies are made from an
        // active object and start active.
        _button.gameObject.SetActive(false);
        _show();
    }

    void _show () {
        RectTransform rect = _container.GetComponent<RectTransform>();
        rect.localScale = Vector3.zero;
        rect.DOScale(Vector3.one, 0.2f)
        .SetEase(Ease.Linear);
    }

    void _hide () {
        RectTransform rect = _container.GetComponent<RectTransform>();
        rect.DOScale(Vector3.zero, 0.3f)
        .SetEase(Ease.InBack)
        .OnComplete(()=> {
            // The whole dialog object is destroyed only after the shrink animation ends.
            Destroy(gameObject);
        });
    }

    Transform _createButton () {
        GameObject obj = Instantiate(_button.gameObject);
        return obj.transform;
    }
}
