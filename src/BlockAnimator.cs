/*
 * Plays the DOTween animations for a block: a refusal flash and shake, slides, a shrink on a win,
 * and a grow-and-spin for opening or levelling up. Moves and level changes first lift the block
 * onto a higher sorting layer. When the last tween ends, _endMovingLayer puts the block and its
 * Icon and Canvas children back on their resting layers.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class BlockAnimator : MonoBehaviour {
	private float BLOCK_SCALE = 2.2f;
	public void cantMove(GameObject go){
		SpriteRenderer image = go.transform.GetComponent<SpriteRenderer> ();
		// The zero-length tween snaps the sprite to its base color, so the yoyo below, two loops
		// of 0.2 seconds, goes to the second color and back to it.
		image.DOColor( ColorUtils.ToRGB( 0xffffff ), 0.0f );
		image.DOColor( ColorUtils.ToRGB( 0x999999 ), 0.2f ).SetLoops( 2, LoopType.Yoyo );
		go.transform.DOShakePosition (0.3f, 0.1f, 50, 90, false);
	}

	public void moveBlock(GameObject go, Vector3 from_pos, Vector3 to_pos){		
		go.transform.position = from_pos;
		go.transform.GetComponent<SpriteRenderer> ().sortingLayerName = "Moving";
		go.transform.DOMove (to_pos, 0.300f, false).SetEase (Ease.OutQuart)
													.OnComplete(
														() => 
														{
															StartCoroutine( _endMovingLayer(go) );
														}
													)
		;

	}

	/// <summary>
	/// Skips the layer reset if the block was destroyed before its tween finished.
	/// </summary>
	IEnumerator _endMovingLayer(GameObject go){
		if (!go) {
			yield break;
		}
		_layerChange (go, false);
	}

	public void moveAndDeleteBlock(GameObject go, Vector3 from_pos, Vector3 to_pos){		
		go.transform.position = from_pos;
		go.transform.GetComponent<SpriteRenderer> ().sortingLayerName = "Moving";
		go.transform.DOMove (to_pos, 0.1f, false).SetEase (Ease.OutQuart).OnComplete(
															() => 
															{
																Destroy(go);
															}
														);

	}

	public void win(GameObject go, int level){
		var scale = 0.7f;
		go.transform.DOScale (scale, 0.1f).SetEase (Ease.InOutBack).OnComplete(
															() => 
															{
																_commonComplete(go);
															}
														);
	}

	public void open(GameObject go, int level){ 
		_layerChange ( go, true );		
		// A level 3 block grows to scale 5 here, then _commonComplete settles it back to
		// BLOCK_SCALE of 2.2.
		var scale = level + 2f;
		var seq = DOTween.Sequence();
		seq.Append( 
			go.transform.DOScale (scale, 0.2f).OnComplete(
				() => 
				{
					_commonComplete( go );
				}
			)
		);
		seq.Join(
			go.transform.DORotate( new Vector3(0, 0, 360), 0.2f, RotateMode.FastBeyond360 )
		);
	}

	private void _commonComplete(GameObject go){
		go.transform.DOScale (BLOCK_SCALE, 0.3f).SetEase (Ease.InOutBack).OnComplete(
															() => 
															{		
																StartCoroutine( _endMovingLayer(go) );
															}
														);
	}

	/// <summary>
	/// Sets how many full icon turns a level gets: below 3 one turn, 3 and 4 two, 5 three, and 6 or
	/// more four.
	/// </summary>
	private int _getRotateCount(int level){
		int count = 1;
		if (level >= 6) {
			count = 4;
		} else if(level >= 5){
			count = 3;
		} else if(level >= 3){
			count = 2;
		}
		return count;
	}

	public void levelUp(GameObject go, int level){ 
		_layerChange ( go, true );	

		var icon = go.transform.Find ("Icon").gameObject;
		var scale = level + 2f;
		var count = _getRotateCount (level);
		var seq = DOTween.Sequence();
		seq.Append( 
			go.transform.DOScale (scale, 0.2f).OnComplete(
				() => 
				{
					_commonComplete( go );
				}
			)
		);

		seq.Join(
			icon.transform.DORotate (new Vector3 (0, 360 * count, 0), 0.5f, RotateMode.FastBeyond360)
		);
	}

	private void _layerChange(GameObject go, bool is_over){
		
		var blockLayer = (is_over) ? "OnTheLevelUp" : "Default";
		var childLayer = (is_over) ? "OnTheLevelUpUI" : "OnBlock";

		go.transform.GetComponent<SpriteRenderer> ().sortingLayerName = blockLayer;
		go.transform.Find("Icon").transform.GetComponent<SpriteRenderer> ().sortingLayerName = childLayer;
		go.transform.Find("Canvas").transform.GetComponent<Canvas> ().sortingLayerName = childLayer;

	}
}
