/*
 * Fades a loading image in and out with DOTween while toggling a panel; Awake finds both by scene
 * name and hides them.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Sick {
public class Indicator : MonoBehaviour {

	private Image loading;
	private Transform untouchablePanel;

	void Awake()
	{
		loading = GameObject.Find("Loading").transform.GetComponent<Image>();
		untouchablePanel = GameObject.Find("UntouchablePanel").transform;

		loading.DOFade(0, 0);
		untouchablePanel.gameObject.SetActive(false);
	}

	public void start()
	{
		loading.DOFade(1, 0.3f);
		untouchablePanel.gameObject.SetActive(true);
	}

	public void stop()
	{
		// The panel turns off at once while the image fades out.
		loading.DOFade(0, 1);
		untouchablePanel.gameObject.SetActive(false);
	}
}

} // namespace Sick 
