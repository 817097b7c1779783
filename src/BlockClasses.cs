/*
 * Gathers the block subsystems into public fields so other code can reach them through one
 * component. Awake looks up each one on a child with a fixed name, except ThunderManager, which
 * sits on this same object. The child names must therefore match the scene.
 */
using UnityEngine;

public class BlockClasses : MonoBehaviour {
	public BlockManager manager;
	public BlockDesigner designer;
	public BlockGenerator generator;
	public BlockAnimator animator;
	public BlockLeveler leveler;
	public BlockMover mover;
	public ThunderManager thunder;
	public BlockDragger dragger;

	// Use this for initialization
	void Awake () {
		manager = this.transform.Find("BlockManager").GetComponent<BlockManager>();
		designer = this.transform.Find("BlockDesigner").GetComponent<BlockDesigner>();
		generator = this.transform.Find("BlockGenerator").GetComponent<BlockGenerator>();
		animator = this.transform.Find("BlockAnimator").GetComponent<BlockAnimator>();
		leveler = this.transform.Find("BlockLeveler").GetComponent<BlockLeveler>();
		mover = this.transform.Find("BlockMover").GetComponent<BlockMover>();
		thunder = this.transform.GetComponent<ThunderManager>();
		dragger = this.transform.Find("BlockDragger").GetComponent<BlockDragger>();
	}

}
