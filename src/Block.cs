/*
 * A Unity component for one grid block. It holds the block's BlockInfo, pulses the sprite colour
 * while the block is movable and the shared thinking timer is high, and applies the outcome of a
 * touch. The touch handlers read the shared FromBlock/ToBlock pair, so setToBlock has to choose
 * ToBlock before they run. Each handler rewrites this block's info through the manager, updates
 * max-level records, posts a notification, plays sound and effects, and then clears the pair. The
 * R variants swap which block supplies the attacker values and which supplies the defeated ones.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using Sick;

/// <summary>
/// Guarantees the Rigidbody2D that Start fetches and fallout changes.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class Block : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start by looking up the scene object named CommonClasses, so that object must
	/// exist when the block starts.
	/// </summary>
	private CommonClasses common;
	private BlockClasses bc;
	private SpriteRenderer spriteRenderer;
	private Rigidbody2D ridid;
	/// <summary>
	/// Looked up in Start as the child named Icon.
	/// </summary>
	private GameObject icon;

	/// <summary>
	/// setToBlock reads col_pos and row_pos of every block in the list to find a neighbour.
	/// </summary>
	public	BlockInfo	info	= new BlockInfo();

	public	enum Type
	{
		RED = 0,
		BLUE = 1,
		YELLOW = 2,
		ITEM = 3
	}

	#region BlockInfo クラス
	/// <summary>
	/// The touch handlers build fresh instances that set only type, id and level, so every other
	/// field keeps the default shown here.
	/// </summary>
	public class BlockInfo
	{
		public	int				id = 0;
		public	int				col_pos = 0;
		public	int				row_pos = 0;
		public	int				rarity	= 0;
		public	int				value	= 0;
		public	int				level	= 1;
		public	Block.Type		type		= Block.Type.RED;
		public	bool			is_movable		= false;
		public	bool			is_touchable	= true;
		public 	bool			is_loaded		= false;
 	};
	#endregion

	void Start()
	{
		common			= GameObject.Find ("CommonClasses").transform.GetComponent<CommonClasses> ();
		bc				= GameObject.Find ("BlockClasses").transform.GetComponent<BlockClasses> ();
		spriteRenderer 	= GetComponent<SpriteRenderer>();
		ridid			= gameObject.transform.GetComponent<Rigidbody2D>();
		icon			= gameObject.transform.Find("Icon").gameObject;
		StartCoroutine (attachBoxCollider2D());
	}

	/// <summary>
	/// Records whether the pulse was started from _movableAppeal, so start and end run once per
	/// threshold crossing rather than every frame.
	/// </summary>
	private bool	is_appeal = false;
	void Update ()
	{
		_movableAppeal();
	}

	private void _movableAppeal()
	{
		// Starts at 7 or above and stops at 6 or below; a timer value between 6 and 7 fires
		// neither branch, so the current state holds.
		if( info.is_movable && GameService.thingking_time >= 7 && ! is_appeal )
		{
			is_appeal = true;
			this._startMovableAppeal();
		}

		// This does not check is_movable, so a pulse started while the block was movable still
		// ends after the block stops being movable.
		if( GameService.thingking_time <= 6 && is_appeal )
		{
			is_appeal = false;
			this._endMovableAppeal();
		}
	}
		

	/// <summary>
	/// Starts the same endless pulse without setting is_appeal, so this class ends it only if a
	/// later movable cycle sets and then clears that flag.
	/// </summary>
	public void rareShine()
	{
		this._startMovableAppeal();
	}

	private void _startMovableAppeal()
	{
		// A zero-duration tween snaps the colour to white, so the yoyo always starts from white.
		spriteRenderer.DOColor(ColorUtils.ToRGB(0xFFFFFF),0f);
		// SetLoops(-1, Yoyo) cycles without end between white and 0xBBBBBB, taking 0.6 s each way.
		spriteRenderer.DOColor(ColorUtils.ToRGB(0xBBBBBB), 0.6f).SetLoops(-1, DG.Tweening.LoopType.Yoyo);
	}

	private void _endMovableAppeal()
	{
		// Kills the endless yoyo on this renderer so that the 0.3 s fade back to white is the
		// only tween changing the colour.
		spriteRenderer.DOKill();
		spriteRenderer.DOColor(ColorUtils.ToRGB(0xFFFFFF), 0.3f);
	}
		

	/// <summary>
	/// Until this delay ends the block has no collider, so trigger contacts cannot register during
	/// its first 0.3 s.
	/// </summary>
	private IEnumerator attachBoxCollider2D()
	{
		yield return new WaitForSeconds (.3f);	//ImageのRect.positionの更新の関係ぽ
		var	boxCollider2D =  gameObject.AddComponent<BoxCollider2D>();
		boxCollider2D.isTrigger = true;
	}
		

	/*---------------------------------------------
  	* タッチ操作処理
 	---------------------------------------------*/
	public void touchClear()
	{
		// Every touch handler except touchDelete ends by calling this method, which resets the
		// shared pair for the next move.
		bc.mover.FromBlock 	= null;
		bc.mover.ToBlock 	= null;
	}

	//隣のブロックを押した場合
	public void touchDelete(BlockMover.Dir dir)
	{
		common.game.incrementCurrentTurn();
		// The end point is the half-step position in direction dir, which gives the animation its
		// destination.
		var 	next_position = bc.mover.getHarfMovePosition(gameObject.transform, dir);
		bc.animator.moveAndDeleteBlock(gameObject, gameObject.transform.position, next_position);
	}

	public void touchLevelup(Block fromBlockClass)
	{
		// ToBlock's level is read before updateBlockInfo changes anything, and it is passed to the
		// level-up animation.
		var		current_level			= bc.mover.ToBlock.transform.GetComponent<Block>().info.level;
		// Example: merging from a level-3 block gives next_level 4.
		var		next_level				= fromBlockClass.info.level + 1;
		var		block_info 				= new BlockInfo();
				block_info.type			= fromBlockClass.info.type;
				block_info.level		= next_level;

		bc.manager.updateBlockInfo (gameObject, 	block_info);
		switch (info.type) {
		case Type.RED:
			Debug.LogError("例外発生");
			break;

		case Type.BLUE:
			bc.leveler.updateMaxLevel(BlockLeveler.LevelType.BLUE_CREATE, next_level);

			// A ticker message appears only when the record actually rose and the manager allows a
			// ticker for that level.
			if( common.record.updateMaxLevelRecord(KeyDefine.HIGH_BLUE_CREATE_LEVEL, info.level) )
			{
				if( bc.manager.isUpdateTickerShowable(info.level) )
					GameObject.FindObjectOfType<TickerManager>().add( StringManager.Instance.get("TICKER_MAX_BLUE_UPDATE", info.level.ToString()) );
			}
			this._makeBlueNotification( info.level );
			break;

		case Type.YELLOW:
			bc.leveler.updateMaxLevel(BlockLeveler.LevelType.YELLOW_CREATE, next_level);
			if( common.record.updateMaxLevelRecord(KeyDefine.HIGH_YELLOW_CREATE_LEVEL, info.level) )
			{
			}
			this._makeYellowNotification( info.level );
			break;
		}
		bc.animator.levelUp (gameObject, current_level);
		touchClear();
	}
		

	public void touchWin(Block fromBlockClass, GameObject fromBlock)
	{
		_touchWin(fromBlockClass, fromBlock, false);
	}



	public void touchWinR(Block fromBlockClass, GameObject fromBlock)
	{
		_touchWin(fromBlockClass, fromBlock, true);
	}
		

	/// <summary>
	/// When is_r is false, the from block is the attacker and ToBlock is the defeated one; when
	/// is_r is true, the roles swap and the from block is the one counted. Example: a level-2 from
	/// block beating a level-5 ToBlock turns this block into BLUE level 2 and records defeat level
	/// 5.
	/// </summary>
	private void _touchWin(Block fromBlockClass, GameObject fromBlock, bool is_r = false)
	{
		// Despite its name, this always holds ToBlock's component; is_r decides whether it is
		// treated as the attacker or as the defeated block.
		var   		attack_block_class 					= bc.mover.ToBlock.transform.GetComponent<Block>();
		int		   	attacker_level						= 1;
		int		   	defeater_level						= 1;
		int			defeater_rarity						= 1;
		int			defeater_value						= 1;
		Transform	to_block_transform					= null;
			if(	! is_r )
			{
				attacker_level							= fromBlockClass.info.level;
				defeater_level							= attack_block_class.info.level;
				defeater_rarity							= attack_block_class.info.rarity;
				defeater_value							= attack_block_class.info.value;
				to_block_transform						= bc.mover.ToBlock.transform;
			}
			else
			{
				defeater_level							= fromBlockClass.info.level;
				attacker_level							= attack_block_class.info.level;
				defeater_rarity							= fromBlockClass.info.rarity;
				defeater_value							= fromBlockClass.info.value;
				to_block_transform						= fromBlock.transform;
			}

		common.record.incrementCollectionCount( to_block_transform );	//収集数をインクリメント
						
		//ブロック情報とブロック能力情報の更新
		var		block_info = new BlockInfo();
				block_info.type		= Type.BLUE;
				// The id is kept from this block, so only type and level change.
				block_info.id		= info.id;
				block_info.level	= attacker_level;
		bc.manager.updateBlockInfo(gameObject, 	block_info);
		bc.leveler.updateMaxLevel(BlockLeveler.LevelType.DEFEAT, 				defeater_level);
		if( common.record.updateMaxLevelRecord(KeyDefine.HIGH_DEFEAT_LEVEL, 	defeater_level) )
		{
			if( bc.manager.isUpdateTickerShowable(defeater_level) )
				GameObject.FindObjectOfType<TickerManager>().add( StringManager.Instance.get("TICKER_MAX_DEFEAT_UPDATE", defeater_level.ToString()) );
		}
		this._defeatRedNotification( defeater_level );
		execRedParticle( defeater_level);

		common.sound.win(block_info.level);
		bc.animator.win(gameObject, defeater_level);

		// The defeated block's rarity and value are passed along with this block's position.
		common.stone.rareDefeat( transform.position, defeater_rarity, defeater_value );
		
		touchClear ();
	}

	public void execRedParticle( int level )
	{
		// Loads and instantiates the prefab at this block's position on every call.
		var		effect = Instantiate( Resources.Load("Prefab/effect/RedSquare"), gameObject.transform.position, Quaternion.identity) as GameObject;
		var		par = effect.transform.GetComponent<ParticleSystem>();

				var emission = par.emission;
				emission.enabled = true;

		// MinMaxCurve is a struct, so the changed copy has to be assigned back to emission.rate to
		// take effect.
		var 	rate = emission.rate;
				// Example: level 3 gives a maximum rate of 90, and the bursts of 100 at 2 s and 4
				// s are added on top.
				rate.constantMax = 30f * level;
				emission.rate             = rate;
				emission.type             = ParticleSystemEmissionType.Time;
				emission.SetBursts(
					new ParticleSystem.Burst[] {
						new ParticleSystem.Burst(2.0f, 100),
						new ParticleSystem.Burst(4.0f, 100),
					}
				);
	}
		
	public void touchOpen(Block fromBlockClass, GameObject fromBlock)
	{
		_touchOpen( fromBlockClass, fromBlock );
	}
		

	public void touchOpenR(Block fromBlockClass, GameObject fromBlock)
	{
		_touchOpen( fromBlockClass, fromBlock, true );		
	}
		

	/// <summary>
	/// When is_r is false, this block takes the from block's level and ToBlock's level is the one
	/// opened; when is_r is true, these swap.
	/// </summary>
	private void _touchOpen(Block fromBlockClass, GameObject fromBlock, bool is_r = false)
	{
		var		current_level 			= 1;
		var		target_level			= 1;

		if( ! is_r )			//ブロックを押してのオープンの場合
		{
			current_level					= fromBlockClass.info.level;
			target_level					= bc.mover.ToBlock.transform.GetComponent<Block>().info.level;
		}
		else
		{
			target_level					= fromBlockClass.info.level;
			current_level					= bc.mover.ToBlock.transform.GetComponent<Block>().info.level;
		}

		// The opened block is counted: ToBlock, or the from block when reversed.
		common.record.incrementCollectionCount( is_r ? fromBlock.transform : bc.mover.ToBlock.transform );	//収集数をインクリメント
	
		common.sound.open(target_level);
		var		block_info 					= new BlockInfo ();
				block_info.type				= Type.BLUE;
				block_info.id 				= info.id;
				block_info.level 			= current_level;
		
		bc.manager.updateBlockInfo (gameObject, 				block_info);
		bc.animator.open (gameObject, 				target_level);
	
		bc.leveler.updateMaxLevel(BlockLeveler.LevelType.GET, 				target_level);
		if( common.record.updateMaxLevelRecord(KeyDefine.HIGH_GET_LEVEL, 	target_level) )
		{
			if(	bc.manager.isUpdateTickerShowable(target_level) )
				GameObject.FindObjectOfType<TickerManager>().add( StringManager.Instance.get("TICKER_MAX_GET_UPDATE", target_level.ToString()) );
		}
		this._getYellowNotification( target_level );
		// Both coroutines run side by side, so the particles rise during the 0.3 s before the
		// score is added.
		StartCoroutine( _waitAndScore( target_level ) );
		StartCoroutine( _yellowPartcle( target_level ) );
		touchClear	();
	}

	private IEnumerator _waitAndScore( int level )
	{
		yield return new WaitForSeconds (0.3f);				//オープンのためスコアは時間差で
		common.sound.coin(level);					//スコアがたまるのでそれっぽい音とする
		common.score.gainScore (level);
	}

	private IEnumerator _yellowPartcle(int level )
	{
		var		coef			= 3;
		// Examples: level 1 makes 3 squares, level 2 makes 9, level 3 makes 15, and level 5 makes
		// 21.
		var		create_num		= level * coef;
		var		wait_time		= 0.1f;
		if( level >= 3 )
			create_num		+= 6;
		else if( level >= 2 )
			create_num		+= 3;
	
		// Level 3 gives 0.3 / 15 = 0.02 s between squares. At level 0, create_num is 0, the float
		// division gives infinity, and the loop never runs.
		wait_time =  0.3f / create_num;					//0.3秒間で駆け上がる
		for (int i = 0; i < create_num; ++i)
		{
			var 	obj = Instantiate(Resources.Load("Prefab/effect/YellowSquare"), transform.position, Quaternion.identity) as GameObject;
			// The scale grows with level, from 0.07 at level 1 up to 0.20 at level 7 and above.
			if( level >= 7 )
				obj.transform.localScale = new Vector3(0.20f, 0.20f, 0.20f);
			else if( level >= 6 )
				obj.transform.localScale = new Vector3(0.15f, 0.15f, 0.15f);
			else if( level >= 5 )
				obj.transform.localScale = new Vector3(0.12f, 0.12f, 0.12f);
			else if( level >= 4 )
				obj.transform.localScale = new Vector3(0.10f, 0.10f, 0.10f);
			else if( level >= 3 )
				obj.transform.localScale = new Vector3(0.09f, 0.09f, 0.09f);
			else if( level >= 2 )
				obj.transform.localScale = new Vector3(0.08f, 0.08f, 0.08f);
			else
				obj.transform.localScale = new Vector3(0.07f, 0.07f, 0.07f);

			yield return new WaitForSeconds(wait_time);
		}
	}

	public void setToBlock(BlockMover.Dir	dir)
	{
			var			col_pos		= info.col_pos;
			var			row_pos		= info.row_pos;
			// An unlisted direction leaves the coordinates unchanged, so the scan then finds this
			// block itself.
			switch (dir) {
			case BlockMover.Dir.UP:
				row_pos++;
				break;
			case BlockMover.Dir.DOWN:
				row_pos--;
				break;
			case BlockMover.Dir.LEFT:
				col_pos--;
				break;
			case BlockMover.Dir.RIGHT:
				col_pos++;
				break;
			default:
				break;
			}

			// The scan covers every child of blockList. If several blocks match, the last one
			// wins; if none match, ToBlock keeps its previous value.
			foreach(Transform block in bc.mover.blockList.transform)
			{
				var			block_info				= block.GetComponent<Block>().info;
				if( col_pos == block_info.col_pos && row_pos == block_info.row_pos )
				{
					bc.mover.ToBlock	= block.gameObject;
				}
			}
	}
		
	//リロード判定で落ちた際
	public void fallout()
	{
		// Raising the gravity scale makes the block drop quickly.
		ridid.gravityScale = 5f;
	}

	private void _makeBlueNotification( int level )
	{
		// Each notification carries the level as a string under the key "level", and only the
		// event name differs between the four helpers.
		Hashtable 		h 				= new Hashtable();
						h.Add("level", 	level.ToString());
		NotificationCenter.DefaultCenter.PostNotification(this, "onMakeBlue", h);					
	}
		
	private void _makeYellowNotification( int level )
	{
		Hashtable 		h 				= new Hashtable();
						h.Add("level", 	level.ToString());
		NotificationCenter.DefaultCenter.PostNotification(this, "onMakeYellow", h);					
	}

	private void _getYellowNotification( int level )
	{
		Hashtable 		h 				= new Hashtable();
						h.Add("level", 	level.ToString());
		NotificationCenter.DefaultCenter.PostNotification(this, "onGetYellow", h);					
	}

	private void _defeatRedNotification( int level )
	{
		Hashtable 		h 				= new Hashtable();
						h.Add("level", 	level.ToString());
		NotificationCenter.DefaultCenter.PostNotification(this, "onDefeatRed", h);					
	}
}
