/*
 * Steps a test sprite through every panel master's icon, one every half second, by loading each
 * image from Resources. It is meant for checking icons by eye.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sick;

namespace Sick {
    public class DebugTest : MonoBehaviour {
        private CommonClasses common;

        /*--- Start ---*/

        void Start() {
            common = GameObject.Find("CommonClasses").transform.GetComponent<CommonClasses>();
            iconCheck();
        }

        private void iconCheck() {
            // The list comes from master.panel, which CommonClasses sets in its Awake, before this
            // Start runs.
            StartCoroutine(_iconCheck(common.master.panel.getAllList()));
        }

        private IEnumerator _iconCheck(List<PanelMaster> pl) {
            SpriteRenderer s = GameObject.Find("TestBlock/Icon").transform.GetComponent<SpriteRenderer>();
            foreach(var p in pl) {
                yield return new WaitForSeconds(0.5f);
                // If no sprite is found at that path, Resources.Load returns null and the icon is
                // cleared.
                s.sprite = Resources.Load<Sprite>(Define.GAMEICONS_PATH + p.img);
            }
        }
    }
}
