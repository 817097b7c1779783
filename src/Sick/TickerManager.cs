/*
 * Shows queued text messages as on-screen tickers, at most two at a time, each spawned from a
 * prefab under the DialogCanvas object. Callers queue text with add. Every half second Update
 * slides the existing tickers and, if there is room, spawns one ticker with the next message.
 * showing_count tracks the tickers on screen, and delete_count is subtracted from it whenever
 * tickers slide.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

using UnityEngine.UI;

namespace Sick {
    public class TickerManager : MonoBehaviour {
        public GameObject tickerPrefab;

        private Transform canvas;
        /// <summary>
        /// Holds messages waiting for a free slot; add only checks showing_count, so the queue
        /// length itself is not bounded here.
        /// </summary>
        private Queue<string> queue = new Queue<string>();

        private readonly int MAX_QUEUE = 2;

        private readonly float UPDATE_INTERVAL_SEC = 0.5f;
        /// <summary>
        /// The timer resets only after a ticker is spawned; while nothing can be shown it stays
        /// above the interval, so the check repeats every frame.
        /// </summary>
        private float update_interval_count = 0;

        public int showing_count;
        public int delete_count;


        // Use this for initialization
        private void Start() {
            canvas = GameObject.Find("DialogCanvas").transform;
        }

        // Update is called once per frame
        private void Update() {
            update_interval_count += Time.deltaTime;
            if (update_interval_count > UPDATE_INTERVAL_SEC) {
                if (queue.Count <= 0 || showing_count >= MAX_QUEUE) {
                    if (delete_count > 0) StartCoroutine(_slideTickers());

                    return;
                }
                StartCoroutine(_execTicker());
                update_interval_count = 0;
            }
        }

        private IEnumerator _execTicker() {
            yield return StartCoroutine(_slideTickers());
            yield return StartCoroutine(_checkQue());
        }

        private IEnumerator _slideTickers() {
            // With zero delete_count this only waits one frame and then still slides every tagged
            // ticker; the count adjustment is then zero.
            if (delete_count <= 0) yield return null;

            GameObject[] objs = GameObject.FindGameObjectsWithTag("Ticker");
            foreach (var item in objs) {
                item.transform.GetComponent<Ticker>().slide();
            }
            attachShowingCount(delete_count * -1);

            delete_count = 0;

            yield return null;
        }

        private IEnumerator _checkQue() {
            // The Y position uses the count before the increment below: the first ticker goes to
            // 480, the second to 358.
            Vector3 pos = new Vector3(tickerPrefab.transform.position.x, convertYPosition(showing_count), 0);

            GameObject tickerObj = Instantiate(tickerPrefab, pos, tickerPrefab.transform.rotation);
            attachShowingCount(1);

            tickerObj.transform.SetParent(canvas.transform, false);

            Text text  = tickerObj.transform.Find("Panel/Text").transform.GetComponent<Text>();
            text.text = queue.Dequeue();
            yield return null;
        }

        public void add(string message) {
            if (showing_count >= MAX_QUEUE) {
                Debug.LogError("Ticker MAX_REQUEST!");
                return;
            }
            if (message != string.Empty) {
                queue.Enqueue(message);
            }
        }

        // Ticker の個数から Y軸位置 を求める
        public float convertYPosition(int count) {
            int MIN = 0;
            int MAX = MAX_QUEUE - 1;

            // A count of 5 clamps to 1 and gives 480 - 122 = 358.
            count = Mathf.Clamp(count, MIN, MAX);

            return 480 - 122 * count;
        }

        public void attachShowingCount(int attach) {
            int after = showing_count + attach;
            int MIN = 0;
            int MAX = MAX_QUEUE;
            // Clamping to 0..2 means, for example, 1 plus -3 gives 0 rather than -2.
            showing_count = Mathf.Clamp(after, MIN, MAX);
        }
    }
}
