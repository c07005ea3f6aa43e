/*
 * Runs a match-three board whose new tiles all come from one fixed, repeating type sequence, with
 * tile colliders switched on only for the cells the current tutorial step allows. OnEnable reads
 * the board size, builds the tiles, replaces any starting triples and rebuilds until at least one
 * move exists. A swipe calls MoveTile. Update then waits until both tiles stop, writes the swap
 * into _elementsReferences and _elementsMap, and calls CheckMove, which either clears matches and
 * drops tiles through PopulateFromTop or reverses the swap. After the last chain step,
 * _noMoreMoves makes Update call RefillScript or ShuffleScript every frame until the board has a
 * move again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GridScriptTutorial: MonoBehaviour
{
	/// <summary>
	/// Position in OverridedMassive2 of the next tile type GenerationType returns. It wraps to 0 at
	/// the end and is never reset in OnDisable, so a rebuilt board continues the sequence where the
	/// previous one stopped.
	/// </summary>
	public int counterMassive;
	/// <summary>
	/// Tile prefabs indexed by tile type. Awake may replace one slot with trashObject depending on
	/// the stored location. OnEnable builds a board only when there are at least two entries, and
	/// every value in OverridedMassive2 must be a valid index here.
	/// </summary>
	public GameObject[] elements;
	public GameObject trashObject;
	public GameObject cell;
	/// <summary>
	/// Panel shown when a chain ends with no move left. Update hides it again once _availibleTimer,
	/// counting down in milliseconds from availibleDelayMS, drops below zero.
	/// </summary>
	public GameObject availible;
	/// <summary>
	/// Its Text component receives timeLeft every frame while the clock runs, and "0" once time is
	/// out.
	/// </summary>
	public GameObject timer;
	public GameObject score1;
	/// <summary>
	/// Replaced in OnEnable by the stored "height" setting (default 7) and clamped to 3..10. Row 0
	/// is the bottom row, because PopulateGrid places it at the lowest y and PopulateFromTop spawns
	/// new tiles above row height - 1.
	/// </summary>
	public int height;
	/// <summary>
	/// Replaced in OnEnable by the stored "width" setting (default 8) and clamped to 3..10. It is
	/// the first index of every grid array.
	/// </summary>
	public int width;
	public int figuresCount;
	SoundManager soundMan;
	/// <summary>
	/// Multiplied by transform.localScale in OnEnable and divided back in OnDisable, so
	/// enable/disable cycles do not compound it. For example, 1.2 at scale 0.5 becomes 0.6 while
	/// enabled and returns to 1.2 when disabled.
	/// </summary>
	public float xSeparationBetweenElements;
	public float ySeparationBetweenElements;
	/// <summary>
	/// Points added per cleared tile. CheckMove adds count × scorePerTile at each chain step,
	/// whatever the chain depth.
	/// </summary>
	public int scorePerTile;
	/// <summary>
	/// Number of chain steps already scored for the current swipe. Zero means the next CheckMove is
	/// judging the player's own swap, which enables undo and power-up creation. Otherwise it only
	/// raises the sound pitch. CheckMove resets it to 0 when a chain ends.
	/// </summary>
	public int scoreMultiplier;
	public int score;
	public bool isTimeEnabled;
	public bool timerStartAtFirstMovement;
	/// <summary>
	/// Seconds allowed; OnEnable reads the stored value (default 30) and raises it to at least 10.
	/// </summary>
	public int timeLimit;
	/// <summary>
	/// Seconds counted so far. With timerStartAtFirstMovement, it grows only after MoveTile has set
	/// _started.
	/// </summary>
	public float timeSinceStarted;
	/// <summary>
	/// Always timeLimit - timeSinceStarted, floored at 0. For example, 30 - 31.2 gives 0.
	/// </summary>
	public float timeLeft;
	/// <summary>
	/// Latched true when timeLeft reaches 0. Update then disables input once and stops updating the
	/// clock; only OnDisable clears it.
	/// </summary>
	public bool timeOut;

	public bool areHintsEnabled;
	/// <summary>
	/// Milliseconds of idle time before a hint appears. Update raises any value below 1000 to 1000
	/// every frame.
	/// </summary>
	public float hintsDelayInMS;

	/// <summary>
	/// Lets CheckMove turn a tile into a powered tile when the player's own swap lines up four in a
	/// row or column.
	/// </summary>
	public bool arePowersEnabled;
	public enum PowerUpDestroyType
	{
		Horizontal,
		Vertical
	}

	public enum RefillType
	{
		deleteAllAndCascade,
		Shuffle,
	}

	/// <summary>
	/// Chooses which handler Update runs every frame while _noMoreMoves is set: RefillScript or
	/// ShuffleScript.
	/// </summary>
	public RefillType whenNoMovesAvailable;

	public enum Generation
	{
		Random,
		MoreBlack,
		MoreBlue,
		MoreRed
	}
	public enum CascadeRefill
	{
		ExplodeAllAtOnce,
		ExplodeAtRandom,
		ExplodeLineByLineTopToDown,
		ExplodeLineByLineDownToTop,
		ExplodeLineByLineLeftToRight,
		ExplodeLineByLineRightToLeft,
		ExplodeOneByOneFromBottomLeft,
		ExplodeOneByOneFromBottomRight,
		ExplodeOneByOneFromTopLeft,
		ExplodeOneByOneFromTopRight,
		ExplodeOneByOneFromBottomLeftZigZag,
		ExplodeOneByOneFromBottomRightZigZag,
		ExplodeOneByOneFromTopLeftZigZag,
		ExplodeOneByOneFromTopRightZigZag
	}
	/// <summary>
	/// Order in which RefillScript explodes the old board before a fresh board drops in. Every mode
	/// except ExplodeAllAtOnce removes one tile or one line per DelayBetweenExplosionsInMS.
	/// </summary>
	public CascadeRefill CascadeBehavior;
	/// <summary>
	/// Idle time in milliseconds that RefillScript accumulates before it starts exploding tiles.
	/// </summary>
	public float refillGridDelayInMS;
	public float DelayBetweenExplosionsInMS;

	public enum ShuffleRefill
	{
		GoToCenterThenShuffle,
		ShuffleAllAtOnce
	}
	/// <summary>
	/// GoToCenterThenShuffle gathers all tiles at the grid origin before sending them to their
	/// shuffled cells; ShuffleAllAtOnce sends them there directly.
	/// </summary>
	public ShuffleRefill shuffleBehavior;
	public Generation generationBehavior;

	/// <summary>
	/// Milliseconds after the shuffle is computed before tiles start to move. In the centre mode,
	/// the same timer also measures the pause in the centre.
	/// </summary>
	public float shuffleDelayInMS;
	public float shuffleTimeSpentWaitingInCenterInMS;
	public float cascadeTimeDuration;
	public float tileMoveTimeDuration;
	public float availibleDelayMS;

	/// <summary>
	/// Tile type per cell, indexed [x, y]. A cell holds -1 after CheckMove clears it and until
	/// PopulateFromTop fills it. It must always agree with the TypeOfTile of the object at the same
	/// index in _elementsReferences.
	/// </summary>
	public int[,] _elementsMap;
	/// <summary>
	/// Tile object per cell, kept in step with _elementsMap and with each TileScript's own
	/// Coordinates. The swap, cascade and shuffle code all rewrite the three together.
	/// </summary>
	public GameObject[,] _elementsReferences;
	/// <summary>
	/// Tiles still animating after a cascade or a full repopulation. Update polls their IsMoving
	/// flags and clears the list once every one has stopped.
	/// </summary>
	public List<GameObject> _elementsMovingReferences;
	/// <summary>
	/// Pool used only by ExplodeAtRandom: filled with every tile on the first refill frame and
	/// emptied one random tile per explosion tick.
	/// </summary>
	public List<GameObject> _cascadeRefillReferences;
	/// <summary>
	/// Cell where the last swipe started. Update uses it to find the two swapped tiles, CheckMove
	/// to place power-ups, and UndoMoveTile to reverse the swap.
	/// </summary>
	private Vector2 _lastTileMoved;
	/// <summary>
	/// Direction of the last swipe. CheckMove sets it to None after clearing tiles, so Update's
	/// swap-commit switch does nothing during cascades.
	/// </summary>
	private TileScript.Direction _lastTileMovedMovement;
	/// <summary>
	/// Local offset of each cell from the grid position, filled once in PopulateGrid. Every move
	/// target adds TransformV2() to it, so moving the grid moves every target with it.
	/// </summary>
	private Vector2[,] _coordinates;
	/// <summary>
	/// Set by MoveTile for a player swap. Update clears it once both tiles have stopped, then runs
	/// CheckMove.
	/// </summary>
	public bool _tilesAreMoving;
	/// <summary>
	/// Set for the reversing swap after a swipe that made no match. Update clears it and re-enables
	/// colliders once both tiles have stopped.
	/// </summary>
	private bool _isUndoing;
	/// <summary>
	/// True while tiles dropped by PopulateFromTop are still falling. When they all stop, Update
	/// calls CheckMove again to find chain matches.
	/// </summary>
	private bool _cascadeIsInPlace;
	/// <summary>
	/// True while a fully repopulated board is still falling. When it lands, Update only re-enables
	/// colliders and does not call CheckMove.
	/// </summary>
	private bool _refillCascadeIsInPlace;
	/// <summary>
	/// Set by CheckMove when a chain ends with no move left. It is cleared by
	/// RepopulateGridWhenNoMoreMoves or at the end of a shuffle.
	/// </summary>
	private bool _noMoreMoves;
	/// <summary>
	/// Marks that Shuffle has already rearranged the arrays, so ShuffleScript moves on to animating
	/// the tiles.
	/// </summary>
	private bool _shufflePerformed;
	private bool _isShuffleRearrangingInPlace;
	private bool _areTilesIntheMiddle;
	/// <summary>
	/// Set by Shuffle when no tile type occurs three times. ShuffleScript then falls back to
	/// RefillScript until the refill clears it.
	/// </summary>
	private bool _cantShuffle;
	private bool _started;
	/// <summary>
	/// Last value passed to EnableColliders. The timeout branch in Update uses it to disable
	/// colliders only once.
	/// </summary>
	private bool _areCollidersEnabled;
	private bool _isHintInPlace;
	private GameObject _currentHintedTile;
	private float _hintTimer;
	private float _refillTimer;
	private float _nextRefillExplosionTimer;
	/// <summary>
	/// Milliseconds accumulated during the shuffle animation. It is not reset between phases, so
	/// the centre pause ends at shuffleDelayInMS + shuffleTimeSpentWaitingInCenterInMS after the
	/// shuffle.
	/// </summary>
	private float _shuffleTimer;
	private float _availibleTimer;
	/// <summary>
	/// Set true when CheckMatchesAtStart finishes a scan without replacing anything; OnDisable
	/// clears it.
	/// </summary>
	public bool _fieldInitialized;

	/// <summary>
	/// Running count of cleared entries. It includes one extra entry for every tile removed by a
	/// row or column blast.
	/// </summary>
	public int scoreTest = 0;
	/// <summary>
	/// Counts recursive retries inside ActivateHint. Once it reaches the number of candidates minus
	/// one, it is reset and that attempt ends without a hint.
	/// </summary>
	public int availibleRecoursiveCount = 0;
	/// <summary>
	/// Cleared-tile counts per colour, seven slots, filled in CheckMove from each tile's prefab
	/// clone name.
	/// </summary>
	public int[] scoreTest2;
	/// <summary>
	/// Fixed tile-type sequence read in order by GenerationType. Every value indexes elements, so
	/// elements needs more entries than the largest value. It has 56 entries, exactly one 8 × 7
	/// board, so a default first board takes one full pass.
	/// </summary>
	public int[] OverridedMassive2 = new int[] {2,4,3,3,1,1,5,3,1,3,1,3,4,1,3,2,1,4,2,0,2,2,2,3,3,2,0,3,5,4,5,5,4,1,1,2,5,5,1,5,0,3,2,4,1,1,5,0,4,0,3,0,4,1,1,4};
	
	/// <summary>
	/// Runs before OnEnable, so the prefab replaced here already applies to the first board. Each
	/// check compares the stored "location" string with one localized value and replaces one fixed
	/// slot with trashObject.
	/// </summary>
	private void Awake()
	{


		if (PlayerPrefs.GetString("location").Equals(Localizator.GetTextValue("loc1"))) {
			
			elements [0] = trashObject;
		}

		if (PlayerPrefs.GetString("location").Equals(Localizator.GetTextValue("loc2"))) {
			
			elements [3] = trashObject;
		}

		if (PlayerPrefs.GetString("location").Equals(Localizator.GetTextValue("loc3"))) {
			
			elements [1] = trashObject;
		}
		// Seven slots, one per colour name that CheckMove counts. Allocated here only, so counts
		// survive OnDisable/OnEnable cycles.
		scoreTest2 = new int[7];
	}

	/// <summary>
	/// Builds a complete board each time the component is enabled. The order is: read settings,
	/// scale spacing, allocate arrays, lay out tiles, remove triples, then repeat the whole build
	/// until a move exists. OnDisable undoes all of it.
	/// </summary>
	private void OnEnable() 
	{
	
		
		// Looked up once; CheckMove plays every match sound through it.
		soundMan = this.GetComponent<SoundManager> ();

		// Missing settings fall back to 8 × 7 with 6 figures and 30 seconds. Out-of-range values
		// are clamped below: a stored width of 12 becomes 10, and a width of 2 becomes 3.
		width = PlayerPrefs.GetInt("width", 8);
		height = PlayerPrefs.GetInt("height", 7);
		figuresCount = PlayerPrefs.GetInt("figuresCount", 6);
		timeLimit = PlayerPrefs.GetInt("timeLimit", 30);
		width = width < 3 ? 3 : width;
		height = height < 3 ? 3 : height;
		width = width > 10 ? 10 : width;
		height = height > 10 ? 10 : height;
		figuresCount = figuresCount > 7 ? 7 : figuresCount;
		figuresCount = figuresCount < 1 ? 1 : figuresCount;
		timeLimit = timeLimit < 10 ? 10 : timeLimit;
		// Spacing is in local units; scaling it here lets world positions match the grid's scale.
		// OnDisable divides by the same scale.
		xSeparationBetweenElements *= transform.localScale.x;
		ySeparationBetweenElements *= transform.localScale.y;
		score = 0;
		// At least two prefabs are required; otherwise no arrays are allocated and the other
		// methods would find them null.
		if(elements.Length > 1)
		{
			// All arrays take the clamped size, and every loop in the class runs over the same
			// width and height.
			_elementsMap = new int[width, height];
			_elementsReferences = new GameObject[width, height];
			_elementsMovingReferences = new List<GameObject>();
			_cascadeRefillReferences = new List<GameObject>();
			_coordinates = new Vector2[width, height];
			// PopulateGrid must run first, because CheckMatchesAtStart reads _coordinates and
			// _elementsMap, which it fills.
			PopulateGrid();
			CheckMatchesAtStart();
			// Very important: need to check to see if at least 1 available move
			while(!AvailableMoves())
			{
				// destroy entire grid and repopulate
				foreach(GameObject o in _elementsReferences)
					Destroy(o);
				// Each rebuild draws the next slice of OverridedMassive2, because counterMassive
				// keeps advancing, so a repeat attempt does not produce the same board.
				PopulateGrid();
				CheckMatchesAtStart();
			}
			// Important: Keep this down here
			EnableColliders(true);
			EnableStartColliders();

		}
		else
		{
			print("not Enough Elements");
		}
	}

	/// <summary>
	/// Overrides the EnableColliders(true) of OnEnable on the component found on the object named
	/// "Grid". Only cells (0,4) and (1,4) stay clickable, which starts the first tutorial step.
	/// The level board (GridScript) leaves every tile clickable.
	/// </summary>
	protected virtual void EnableStartColliders()
	{
		GameObject obj = GameObject.Find ("Grid");
		obj.GetComponent<GridScriptTutorial>().EnableOneTutorialCollider();
	}

	/// <summary>
	/// Reverses OnEnable: restores the unscaled spacing, destroys every tile and drops the arrays,
	/// so the next OnEnable starts from nothing. counterMassive and scoreTest2 are left as they
	/// are.
	/// </summary>
	private void OnDisable()
	{
		xSeparationBetweenElements /= transform.localScale.x;
		ySeparationBetweenElements /= transform.localScale.y;
		if(_elementsReferences != null)
			foreach(GameObject o in _elementsReferences)
				if(o != null)
					Destroy(o);
		_elementsMap = null;
		_elementsReferences = null;
		_coordinates = null;
		_elementsMovingReferences = null;
		_cascadeRefillReferences = null;
		timeSinceStarted = 0;
		_hintTimer = 0;
		_started = false;
		timeOut = false;
		_fieldInitialized = false;
	}

	/// <summary>
	/// Per-frame state machine, in this order: hint delay clamp, "no moves" panel timer, hint
	/// countdown, game clock, swap completion, cascade landing, refill landing, no-moves handling.
	/// Several stages hand off through flags, so one swipe takes a number of frames to resolve.
	/// </summary>
	private void Update() 
	{
		// availible
		if (hintsDelayInMS < 1000)
		{
			hintsDelayInMS = 1000;
		}
		// Counts down in milliseconds. With availibleDelayMS = 1500, the panel hides roughly 1.5
		// seconds after CheckMove shows it.
		_availibleTimer -= Time.deltaTime * 1000;
		if(_availibleTimer< 0)
		{
			availible.SetActive(false);
		}

		// Hints
		if(areHintsEnabled && !_isHintInPlace && !_tilesAreMoving)
		{
			if(_hintTimer < hintsDelayInMS)
				_hintTimer += Time.deltaTime * 1000;
			else
				ActivateHint();
		}

		// Time
		if(!timeOut && isTimeEnabled)
		{
			// In this mode the clock shows the full limit until the first swipe sets _started,
			// then counts down like the other branch.
			if(timerStartAtFirstMovement)
			{
				if(_started)
					timeSinceStarted += Time.deltaTime;
				timeLeft = timeLimit - timeSinceStarted >= 0 ? timeLimit - timeSinceStarted : 0;
				if(timeLeft <= 0)
					timeOut = true;
			}
			else
			{
				timeSinceStarted += Time.deltaTime;
				timeLeft = timeLimit - timeSinceStarted >= 0 ? timeLimit - timeSinceStarted : 0;
				if(timeLeft <= 0)
					timeOut = true;
			}
			// Shows the raw float, so fractional seconds appear in the text.
			timer.GetComponent<Text>().text = timeLeft.ToString();
		}
		else if(isTimeEnabled && timeOut && _areCollidersEnabled)
		{
			EnableColliders(false);
			// Time is up: while the player lives, the collector ends the gathering level as a win with
			// what was cleared; a loss (health 0) pays nothing.
			GameObject obj = GameObject.Find ("Collector");
			if (obj != null && PersonState.GetHealth() > 0)
				obj.GetComponent<Date>().overflow = true;
			if (timer != null)
			{
				timer.GetComponent<Text>().text = "0";
			}
		}


		// Commits a swap or its reversal once both tiles have stopped animating. Until then, each
		// frame re-reads the same two cells and does nothing.
		if(_tilesAreMoving || _isUndoing)
		{
			switch(_lastTileMovedMovement)
			{
				#region Up
			case TileScript.Direction.Up:
				// For Up, ts1 is the swiped tile and ts2 the one above it. For example, A at (2,3)
				// and B at (2,4): after the commit, A is at (2,4) and B at (2,3). An undo calls
				// MoveTile((2,3), Up) again, which now moves B back up, and this same case
				// restores the original layout.
				TileScript ts1 = _elementsReferences[(int)_lastTileMoved.x, (int)_lastTileMoved.y].GetComponent<TileScript>();
				TileScript ts2 = _elementsReferences[(int)_lastTileMoved.x, (int)_lastTileMoved.y + 1].GetComponent<TileScript>();
				if(!ts1.IsMoving && !ts2.IsMoving)
				{
					// Each tile's own Coordinates are updated first, and the two grid arrays are
					// then written at those new coordinates. The arrays and the TileScripts
					// therefore agree before CheckMove reads the map.
					ts1.Coordinates = new Vector2(ts1.Coordinates.x, ts1.Coordinates.y + 1);
					ts2.Coordinates = new Vector2(ts2.Coordinates.x, ts2.Coordinates.y - 1);
					_elementsReferences[(int)ts1.Coordinates.x, (int)ts1.Coordinates.y] = ts1.gameObject;
					_elementsReferences[(int)ts2.Coordinates.x, (int)ts2.Coordinates.y] = ts2.gameObject;
					_elementsMap[(int)ts1.Coordinates.x, (int)ts1.Coordinates.y] = ts1.TypeOfTile;
					_elementsMap[(int)ts2.Coordinates.x, (int)ts2.Coordinates.y] = ts2.TypeOfTile;
					// A player swap goes on to match detection. A finished undo only hands input
					// back, because the original layout had no match.
					if(_tilesAreMoving)
					{
						_tilesAreMoving = false;
						CheckMove();
					}
					else if(_isUndoing)
					{
						_isUndoing = false;
						EnableColliders(true);
					}
				}
				break;
				#endregion

				#region Down
			case TileScript.Direction.Down:
				// Mirror of Up: the partner is the tile below, and the swiped tile ends one row
				// lower.
				ts1 = _elementsReferences[(int)_lastTileMoved.x, (int)_lastTileMoved.y].GetComponent<TileScript>();
				ts2 = _elementsReferences[(int)_lastTileMoved.x, (int)_lastTileMoved.y - 1].GetComponent<TileScript>();
				if(!ts1.IsMoving && !ts2.IsMoving)
				{
					ts1.Coordinates = new Vector2(ts1.Coordinates.x, ts1.Coordinates.y - 1);
					ts2.Coordinates = new Vector2(ts2.Coordinates.x, ts2.Coordinates.y + 1);
					_elementsReferences[(int)ts1.Coordinates.x, (int)ts1.Coordinates.y] = ts1.gameObject;
					_elementsReferences[(int)ts2.Coordinates.x, (int)ts2.Coordinates.y] = ts2.gameObject;
					_elementsMap[(int)ts1.Coordinates.x, (int)ts1.Coordinates.y] = ts1.TypeOfTile;
					_elementsMap[(int)ts2.Coordinates.x, (int)ts2.Coordinates.y] = ts2.TypeOfTile;
					if(_tilesAreMoving)
					{
						_tilesAreMoving = false;
						CheckMove();
					}
					else if(_isUndoing)
					{
						_isUndoing = false;
						EnableColliders(true);
					}
				}
				break;
				#endregion

				#region Left
			case TileScript.Direction.Left:
				// Mirror of Up along x: the partner is the tile to the left.
				ts1 = _elementsReferences[(int)_lastTileMoved.x, (int)_lastTileMoved.y].GetComponent<TileScript>();
				ts2 = _elementsReferences[(int)_lastTileMoved.x - 1, (int)_lastTileMoved.y].GetComponent<TileScript>();
				if(!ts1.IsMoving && !ts2.IsMoving)
				{
					ts1.Coordinates = new Vector2(ts1.Coordinates.x - 1, ts1.Coordinates.y);
					ts2.Coordinates = new Vector2(ts2.Coordinates.x + 1, ts2.Coordinates.y);
					_elementsReferences[(int)ts1.Coordinates.x, (int)ts1.Coordinates.y] = ts1.gameObject;
					_elementsReferences[(int)ts2.Coordinates.x, (int)ts2.Coordinates.y] = ts2.gameObject;
					_elementsMap[(int)ts1.Coordinates.x, (int)ts1.Coordinates.y] = ts1.TypeOfTile;
					_elementsMap[(int)ts2.Coordinates.x, (int)ts2.Coordinates.y] = ts2.TypeOfTile;
					if(_tilesAreMoving)
					{
						_tilesAreMoving = false;
						CheckMove();
					}
					else if(_isUndoing)
					{
						_isUndoing = false;
						EnableColliders(true);
					}
				}
				break;
				#endregion

				#region Right
			case TileScript.Direction.Right:
				// Mirror of Up along x: the partner is the tile to the right.
				ts1 = _elementsReferences[(int)_lastTileMoved.x, (int)_lastTileMoved.y].GetComponent<TileScript>();
				ts2 = _elementsReferences[(int)_lastTileMoved.x + 1, (int)_lastTileMoved.y].GetComponent<TileScript>();
				if(!ts1.IsMoving && !ts2.IsMoving)
				{
					ts1.Coordinates = new Vector2(ts1.Coordinates.x + 1, ts1.Coordinates.y);
					ts2.Coordinates = new Vector2(ts2.Coordinates.x - 1, ts2.Coordinates.y);
					_elementsReferences[(int)ts1.Coordinates.x, (int)ts1.Coordinates.y] = ts1.gameObject;
					_elementsReferences[(int)ts2.Coordinates.x, (int)ts2.Coordinates.y] = ts2.gameObject;
					_elementsMap[(int)ts1.Coordinates.x, (int)ts1.Coordinates.y] = ts1.TypeOfTile;
					_elementsMap[(int)ts2.Coordinates.x, (int)ts2.Coordinates.y] = ts2.TypeOfTile;
					if(_tilesAreMoving)
					{
						_tilesAreMoving = false;
						CheckMove();
					}
					else if(_isUndoing)
					{
						_isUndoing = false;
						EnableColliders(true);
					}
				}
				break;
				#endregion

			default: break;
			}
		}

		// Polled every frame after PopulateFromTop. Once no dropped tile is moving, CheckMove runs
		// again; with scoreMultiplier above 0, it is treated as a chain step rather than the
		// player's swap.
		if(_cascadeIsInPlace)
		{
			_cascadeIsInPlace = false;
			foreach(GameObject o in _elementsMovingReferences)
			{
				if(o.GetComponent<TileScript>().IsMoving)
				{
					_cascadeIsInPlace = true;
					break;
				}
			}
			if(!_cascadeIsInPlace)
			{
				_elementsMovingReferences.Clear();
				CheckMove();
			}
		}

		// Landing of a fully repopulated board. That board was already cleared of triples, so
		// input is simply re-enabled.
		if(_refillCascadeIsInPlace)
		{
			_refillCascadeIsInPlace = false;
			foreach(GameObject o in _elementsMovingReferences)
			{
				if(o.GetComponent<TileScript>().IsMoving)
				{
					_refillCascadeIsInPlace = true;
					break;
				}
			}
			if(!_refillCascadeIsInPlace)
			{
				_elementsMovingReferences.Clear();
				EnableColliders(true);
			}
		}

		// The handler runs every frame because refill and shuffle are spread over time with their
		// own timers. Each clears _noMoreMoves itself when it finishes.
		if(_noMoreMoves)
		{
			switch(whenNoMovesAvailable)
			{
			case RefillType.deleteAllAndCascade:
				RefillScript();
				break;
			case RefillType.Shuffle:
				ShuffleScript();
				break;
			}
		}
	}
	/// <summary>
	/// Starts animating a swap between the tile at tileCoor and its neighbour in the given
	/// direction. A swipe off the edge fails the bounds check, sets no flags and changes nothing
	/// except the hint reset. Update commits the result to the arrays later.
	/// </summary>
	public virtual void MoveTile(Vector2 tileCoor, TileScript.Direction direction, bool undo = false)
	{
		if(areHintsEnabled && _isHintInPlace)
			DeactivateHint();
		_hintTimer = 0;
		// Each case sends the two tiles to each other's cell positions. One tile is sent to the
		// background: the partner for a player swap, the swiped tile for an undo.
		switch(direction)
		{
			#region Up
		case TileScript.Direction.Up:
			if(tileCoor.y < height - 1)
			{
				TileScript ts1 = _elementsReferences[(int)tileCoor.x, (int)tileCoor.y].GetComponent<TileScript>();
				TileScript ts2 = _elementsReferences[(int)tileCoor.x, (int)tileCoor.y + 1].GetComponent<TileScript>();
				// Targets are cell offsets plus the grid's current world position, as everywhere
				// else.
				Vector2 tempUp = _coordinates[(int)tileCoor.x, (int)tileCoor.y + 1] + TransformV2();
				Vector2 tempDown = _coordinates[(int)tileCoor.x, (int)tileCoor.y] + TransformV2();
				ts1.MoveTo(tempUp, tileMoveTimeDuration);
				ts2.MoveTo(tempDown, tileMoveTimeDuration);
				if(undo)
				{
					_isUndoing = true;
					ts1.MoveToBackground();
				}
				else
				{
					_tilesAreMoving = true;
					ts2.MoveToBackground();
				}

				// Stored only when the swap actually starts. Update, CheckMove and UndoMoveTile
				// all rely on these two values describing the swap now in flight.
				_lastTileMoved = tileCoor;
				_lastTileMovedMovement = direction;
			}
			break;
			#endregion

			#region Down
		case TileScript.Direction.Down:
			if(tileCoor.y > 0)
			{
				TileScript ts1 = _elementsReferences[(int)tileCoor.x, (int)tileCoor.y].GetComponent<TileScript>();
				TileScript ts2 = _elementsReferences[(int)tileCoor.x, (int)tileCoor.y - 1].GetComponent<TileScript>();
				Vector2 tempUp = _coordinates[(int)tileCoor.x, (int)tileCoor.y - 1] + TransformV2();
				Vector2 tempDown = _coordinates[(int)tileCoor.x, (int)tileCoor.y] + TransformV2();
				ts1.MoveTo(tempUp, tileMoveTimeDuration);
				ts2.MoveTo(tempDown, tileMoveTimeDuration);
				if(undo)
				{
					_isUndoing = true;
					ts1.MoveToBackground();
				}
				else
				{
					_tilesAreMoving = true;
					ts2.MoveToBackground();
				}

				_lastTileMoved = tileCoor;
				_lastTileMovedMovement = direction;
			}
			break;
			#endregion

			#region Left
		case TileScript.Direction.Left:
			if(tileCoor.x > 0)
			{
				TileScript ts1 = _elementsReferences[(int)tileCoor.x, (int)tileCoor.y].GetComponent<TileScript>();
				TileScript ts2 = _elementsReferences[(int)tileCoor.x - 1, (int)tileCoor.y].GetComponent<TileScript>();
				Vector2 tempLeft = _coordinates[(int)tileCoor.x - 1, (int)tileCoor.y] + TransformV2();
				Vector2 tempRight = _coordinates[(int)tileCoor.x, (int)tileCoor.y] + TransformV2();
				ts1.MoveTo(tempLeft, tileMoveTimeDuration);
				ts2.MoveTo(tempRight, tileMoveTimeDuration);
				if(undo)
				{
					_isUndoing = true;
					ts1.MoveToBackground();
				}
				else
				{
					_tilesAreMoving = true;
					ts2.MoveToBackground();
				}

				_lastTileMoved = tileCoor;
				_lastTileMovedMovement = direction;
			}
			break;
			#endregion

			#region Right
		case TileScript.Direction.Right:
			if(tileCoor.x < width - 1)
			{
				TileScript ts1 = _elementsReferences[(int)tileCoor.x, (int)tileCoor.y].GetComponent<TileScript>();
				TileScript ts2 = _elementsReferences[(int)tileCoor.x + 1, (int)tileCoor.y].GetComponent<TileScript>();
				Vector2 tempLeft = _coordinates[(int)tileCoor.x + 1, (int)tileCoor.y] + TransformV2();
				Vector2 tempRight = _coordinates[(int)tileCoor.x, (int)tileCoor.y] + TransformV2();
				ts1.MoveTo(tempLeft, tileMoveTimeDuration);
				ts2.MoveTo(tempRight, tileMoveTimeDuration);
				if(undo)
				{
					_isUndoing = true;
					ts1.MoveToBackground();
				}
				else
				{
					_tilesAreMoving = true;
					ts2.MoveToBackground();
				}

				_lastTileMoved = tileCoor;
				_lastTileMovedMovement = direction;
			}
			break;
			#endregion

		default: break;
		}
		// Colliders stay off while the tiles move, so no second swipe can start before Update
		// commits this one. An edge swipe sets neither flag and leaves the colliders as they were.
		if(_tilesAreMoving || _isUndoing)
		{
			EnableColliders(false);
		}
		// Starts the clock when timerStartAtFirstMovement is set.
		if(!_started)
		{
			_started = true;
		}
	}

	/// <summary>
	/// Grid world position as a Vector2; added to every _coordinates entry to get a world-space
	/// target.
	/// </summary>
	private Vector2 TransformV2()
	{
		return new Vector2(transform.position.x, transform.position.y);
	}

	/// <summary>
	/// Switches input on or off for every tile at once and records the state for Update's timeout
	/// check. It iterates the whole reference array, so every cell must hold a tile.
	/// </summary>
	public void EnableColliders(bool enable)
	{
		foreach(GameObject o in _elementsReferences)
		{
			o.GetComponent<BoxCollider2D>().enabled = enable;
		}
		_areCollidersEnabled = enable;
	}
	/// <summary>
	/// First tutorial step: everything off, then only cells (1,4) and (0,4) on, where x counts
	/// columns from the left and y counts rows from the bottom.
	/// </summary>
	public void EnableOneTutorialCollider() 
	{
		foreach(GameObject o in _elementsReferences)
		{
			o.GetComponent<BoxCollider2D>().enabled = false;
		}
		_elementsReferences [1, 4].GetComponent<BoxCollider2D>().enabled = true;
		_elementsReferences [0, 4].GetComponent<BoxCollider2D>().enabled = true;
	}
	/// <summary>
	/// Leaves every tile on the board without input.
	/// </summary>
	public void DisableOneTutorialCollider() 
	{
		foreach(GameObject o in _elementsReferences)
		{
			o.GetComponent<BoxCollider2D>().enabled = false;
		}
		_elementsReferences [2, 1].GetComponent<BoxCollider2D>().enabled = false;
	}
		/// <summary>
		/// Tutorial step with only cell (1,6) clickable.
		/// </summary>
		public void EnableTwoTutorialCollider() 
	{
		foreach(GameObject o in _elementsReferences)
		{
			o.GetComponent<BoxCollider2D>().enabled = false;
		}
		_elementsReferences [1, 6].GetComponent<BoxCollider2D>().enabled = true;
	}
	/// <summary>
	/// Tutorial step with only cell (3,5) clickable.
	/// </summary>
	public void EnableThreeTutorialCollider() 
	{
		foreach(GameObject o in _elementsReferences)
		{
			o.GetComponent<BoxCollider2D>().enabled = false;
		}
		_elementsReferences [3, 5].GetComponent<BoxCollider2D>().enabled = true;
	}
	/// <summary>
	/// Tutorial step with only cell (3,0) clickable.
	/// </summary>
	public void EnableFourTutorialCollider() 
	{
		foreach(GameObject o in _elementsReferences)
		{
			o.GetComponent<BoxCollider2D>().enabled = false;
		}
		_elementsReferences [3, 0].GetComponent<BoxCollider2D>().enabled = true;
	}
	/// <summary>
	/// Tutorial step with only cell (5,3) clickable.
	/// </summary>
	public void EnableFiveTutorialCollider() 
	{
		foreach(GameObject o in _elementsReferences)
		{
			o.GetComponent<BoxCollider2D>().enabled = false;
		}
		_elementsReferences [5, 3].GetComponent<BoxCollider2D>().enabled = true;
	}
	/// <summary>
	/// Counts tiles of each type on the board. A shuffle can create a move only if some type occurs
	/// at least three times; for example, counts {2,2,2,1} return false. Every map entry must be a
	/// valid type here, since -1 would be used as an index.
	/// </summary>
	private bool CheckForAtLeastThreeOfAKind()
	{
		int[] elementsOnGrid = new int[elements.Length];
		for(int i = 0; i < width; i++)
		{
			for(int j = 0; j < height; j++)
			{
				elementsOnGrid[_elementsMap[i, j]]++;
			}
		}
		foreach(int i in elementsOnGrid)
		{
			if(i >= 3)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Lists every cell that could complete a triple by moving one step, once per matching pattern.
	/// A cell that fits several patterns appears several times, which makes it more likely to be
	/// chosen in ActivateHint. For example, if (i-2,j) and (i-3,j) match (i,j), moving (i,j) left
	/// completes x = i-3..i-1.
	/// </summary>
	private List<Vector2> GetAllAvailableMoves()
	{
		List<Vector2> moves = new List<Vector2>();
		for (int i = 0; i < width; i++) 
		{
			for (int j = 0; j < height; j++) 
			{
				Vector2 tempVector2 = new Vector2(i, j);
				// HERE BE SOME MONSTERS
				// The crazy complicated if statements might look ugly, but they exhaustively calculate all possible ways that matching can occur
				// Results in optimal matching
				// eg [X][O][O]
				//    [O][O][X]
				//    [-][X][-]
				if(i > 0 && i < width - 1 && j < height - 1 && _elementsMap[i - 1, j + 1] == _elementsMap[i, j] && _elementsMap[i + 1, j + 1] == _elementsMap[i, j])
					moves.Add(tempVector2);
				//    [X][-][O]
				//    [O][O][X]
				//    [-][O][-]
				if(i > 0 && i < width - 1 && j > 0 && _elementsMap[i - 1, j - 1] == _elementsMap[i, j] && _elementsMap[i + 1, j - 1] == _elementsMap[i, j])
					moves.Add(tempVector2);
				//    [-][X][-]
				//    [O][O][X]
				//    [X][O][-]
				if(i > 0 && j < height - 1 && j > 0 && _elementsMap[i - 1, j + 1] == _elementsMap[i, j] && _elementsMap[i - 1, j - 1] == _elementsMap[i, j])
					moves.Add(tempVector2);
				//    [X][-][-]
				//    [O][O][X]
				//    [X][O][-]
				if(i < width - 1 && j < height - 1 && j > 0 && _elementsMap[i + 1, j + 1] == _elementsMap[i, j] && _elementsMap[i + 1, j - 1] == _elementsMap[i, j])
					moves.Add(tempVector2);
				//    [-][X][-][X]
				//    [O][O][-][-]
				//    [X][O][-][O]
				if(i > 1 && j < height - 1 && _elementsMap[i - 2, j + 1] == _elementsMap[i, j] && _elementsMap[i - 1, j + 1] == _elementsMap[i, j])
					moves.Add(tempVector2);
				//    [X][O][-][O]
				//    [O][O][-][-]
				//    [-][X][-][X]
				if(i > 1 && j > 0 && _elementsMap[i - 2, j - 1] == _elementsMap[i, j] && _elementsMap[i - 1, j - 1] == _elementsMap[i, j])
					moves.Add(tempVector2);
				//    [-][X][X][-]
				//    [-][-][O][O]
				//    [-][O][X][O]
				if(i < width - 2 && j < height - 1 && _elementsMap[i + 2, j + 1] == _elementsMap[i, j] && _elementsMap[i + 1, j + 1] == _elementsMap[i, j])
					moves.Add(tempVector2);
				//    [-][O][X][-]
				//    [-][-][O][O]
				//    [-][X][X][O]
				if(i < width - 2 && j > 0 && _elementsMap[i + 1, j - 1] == _elementsMap[i, j] && _elementsMap[i + 2, j - 1] == _elementsMap[i, j])
					moves.Add(tempVector2);
				//    [X][-][O][-]
				//    [-][O][O][-]
				//    [X][O][-][-]
				if(i > 0 && j > 1 && _elementsMap[i - 1, j - 1] == _elementsMap[i, j] && _elementsMap[i - 1, j - 2] == _elementsMap[i, j])
					moves.Add(tempVector2);
				//    [X][-][O][-]
				//    [-][O][O][-]
				//    [-][O][X][-]
				if(i < width - 1 && j > 1 && _elementsMap[i + 1, j - 1] == _elementsMap[i, j] && _elementsMap[i + 1, j - 2] == _elementsMap[i, j])
					moves.Add(tempVector2);
				//    [-][O][X][-]
				//    [X][O][O][-]
				//    [X][-][O][-]
				if(i > 0 && j < height - 2 && _elementsMap[i - 1, j + 2] == _elementsMap[i, j] && _elementsMap[i - 1, j + 1] == _elementsMap[i, j])
					moves.Add(tempVector2);
				//    [-][O][X][-]
				//    [-][O][O][X]
				//    [-][O][-][X]
				if(i < width - 1 && j < height - 2 && _elementsMap[i + 1, j + 2] == _elementsMap[i, j] && _elementsMap[i + 1, j + 1] == _elementsMap[i, j])
					moves.Add(tempVector2);
				//    [X][O][-][-]
				//    [-][-][O][O]
				//    [X][-][O][X]
				if(i > 2 && _elementsMap[i - 2, j] == _elementsMap[i, j] && _elementsMap[i - 3, j] == _elementsMap[i, j])
					moves.Add(tempVector2);
				//    [-][-][O][O]
				//    [X][O][-][-]
				//    [X][-][O][X]
				if(i < width - 3 && _elementsMap[i + 2, j] == _elementsMap[i, j] && _elementsMap[i + 3, j] == _elementsMap[i, j])
					moves.Add(tempVector2);
				//    [X][-][O][X]
				//    [X][O][-][-]
				//    [-][O][-][O]
				if(j > 2 && _elementsMap[i, j - 3] == _elementsMap[i, j] && _elementsMap[i, j - 2] == _elementsMap[i, j])
					moves.Add(tempVector2);
				//    [-][O][-][X]
				//    [-][-][O][X]
				//    [X][O][-][O]
				if(j < height - 3 && _elementsMap[i, j + 2] == _elementsMap[i, j] && _elementsMap[i, j + 3] == _elementsMap[i, j])
					moves.Add(tempVector2);
			}
		}
		return moves;
	}

	/// <summary>
	/// Finds every horizontal and vertical triple, clears them (whole rows or columns when a
	/// powered tile takes part), scores the step and starts the drop. If nothing matched, it
	/// reverses the player's swap, returns input, or enters the no-moves state. Update calls it
	/// after each swap and after each cascade lands, so a chain is a series of calls.
	/// </summary>
	private void CheckMove()
	{
		// Create new lists to store coordinates of tiles to be destroyed
		List<Vector2> tilesToBeDestroyed = new List<Vector2>();
		// Cells that become powered instead of exploding.
		List<Vector2> tilesForPowerUps = new List<Vector2>();
		// Rows and columns that a powered tile sweeps. Each index is stored once.
		List<int> rowsToDestroy = new List<int>();
		List<int> columnsToDestroy = new List<int>();
		// The partner cell of the swap, used for power-ups; it is only worked out when this call
		// judges the player's own swap.
		Vector2 _lastTileMovedPlusOne = _lastTileMoved;
		if(scoreMultiplier == 0)
		{
			switch(_lastTileMovedMovement)
			{
			case TileScript.Direction.Up:
				_lastTileMovedPlusOne.y += 1;
				break;
			case TileScript.Direction.Down:
				_lastTileMovedPlusOne.y -= 1;
				break;
			case TileScript.Direction.Left:
				_lastTileMovedPlusOne.x -= 1;
				break;
			case TileScript.Direction.Right:
				_lastTileMovedPlusOne.x += 1;
				break;
			default:
				break;
			}
		}
		// Each cell is tested as the centre of a horizontal and of a vertical triple. In a run of
		// four at x = 1..4, centres 2 and 3 both match, and the Contains checks add cells 1 to 4
		// once each.
		for(int i = 0; i < width; i++)
		{
			for(int j = 0; j < height; j++)
			{
				// The -1 check keeps already-cleared cells from counting as a match of "empty"
				// tiles.
				if(i > 0 && i < width - 1 && _elementsMap[i - 1, j] == _elementsMap[i, j] && _elementsMap[i, j] == _elementsMap[i + 1, j] && _elementsMap[i, j] != -1)
				{
					// If any of the three tiles is powered, the whole row is swept instead of
					// these three tiles, and the power-up test below is skipped.
					if(_elementsReferences[i - 1, j].GetComponent<TileScript>().HasPower)
					{
						if(!rowsToDestroy.Contains(j))
							rowsToDestroy.Add(j);
					}
					else if(_elementsReferences[i, j].GetComponent<TileScript>().HasPower)
					{
						if(!rowsToDestroy.Contains(j))
							rowsToDestroy.Add(j);
					}
					else if(_elementsReferences[i + 1, j].GetComponent<TileScript>().HasPower)
					{
						if(!rowsToDestroy.Contains(j))
							rowsToDestroy.Add(j);
					}
					else
					{
						if(!tilesToBeDestroyed.Contains(new Vector2(i - 1, j)))
							tilesToBeDestroyed.Add(new Vector2(i - 1, j));
						if(!tilesToBeDestroyed.Contains(new Vector2(i, j)))
							tilesToBeDestroyed.Add(new Vector2(i, j));
						if(!tilesToBeDestroyed.Contains(new Vector2(i + 1, j)))
							tilesToBeDestroyed.Add(new Vector2(i + 1, j));
						
						if(scoreMultiplier == 0 && arePowersEnabled)
						{
							if(i == (int)_lastTileMoved.x && j == (int)_lastTileMoved.y)
							{
								// The swiped cell becomes powered only when the triple extends to
								// four. For example, with the swiped tile at x = 3 and matching
								// types at x = 2..5, map[5] == map[3] qualifies it.
								if((i > 1 && _elementsMap[i - 2, j] == _elementsMap[i, j]) || (i < width - 2 && _elementsMap[i + 2, j] == _elementsMap[i, j]))
								{
									if(!tilesForPowerUps.Contains(new Vector2(i, j)))
										tilesForPowerUps.Add(new Vector2(i, j));
								}
							}
							if(i == (int)_lastTileMovedPlusOne.x && j == (int)_lastTileMovedPlusOne.y)
							{
								if((i > 1 && _elementsMap[i - 2, j] == _elementsMap[i, j]) || (i < width - 2 && _elementsMap[i + 2, j] == _elementsMap[i, j]))
								{
									if(!tilesForPowerUps.Contains(new Vector2(i, j)))
										tilesForPowerUps.Add(new Vector2(i, j));
								}
							}
						}
					}
				}
				// Vertical counterpart of the row test above. A powered tile here sweeps the whole
				// column.
				if(j > 0 && j < height - 1 && _elementsMap[i, j - 1] == _elementsMap[i, j] && _elementsMap[i, j] == _elementsMap[i, j + 1] && _elementsMap[i, j] != -1)
				{
					if(_elementsReferences[i, j - 1].GetComponent<TileScript>().HasPower)
					{
						if(!columnsToDestroy.Contains(i))
							columnsToDestroy.Add(i);
					}
					else if(_elementsReferences[i, j].GetComponent<TileScript>().HasPower)
					{
						if(!columnsToDestroy.Contains(i))
							columnsToDestroy.Add(i);
					}
					else if(_elementsReferences[i, j + 1].GetComponent<TileScript>().HasPower)
					{
						if(!columnsToDestroy.Contains(i))
							columnsToDestroy.Add(i);
					}
					else
					{
						if(!tilesToBeDestroyed.Contains(new Vector2(i, j - 1)))
							tilesToBeDestroyed.Add(new Vector2(i, j - 1));
						if(!tilesToBeDestroyed.Contains(new Vector2(i, j)))
							tilesToBeDestroyed.Add(new Vector2(i, j));
						if(!tilesToBeDestroyed.Contains(new Vector2(i, j + 1)))
							tilesToBeDestroyed.Add(new Vector2(i, j + 1));
						if(scoreMultiplier == 0 && arePowersEnabled)
						{
							if(i == _lastTileMoved.x && j == _lastTileMoved.y)
							{
								if((j > 1 && _elementsMap[i, j - 2] == _elementsMap[i, j]) || (j < height - 2 && _elementsMap[i, j + 2] == _elementsMap[i, j]))
								{
									if(!tilesForPowerUps.Contains(new Vector2(i, j)))
										tilesForPowerUps.Add(new Vector2(i, j));
								}
							}
							if(i == _lastTileMovedPlusOne.x && j == _lastTileMovedPlusOne.y)
							{
								if((j > 1 && _elementsMap[i, j - 2] == _elementsMap[i, j]) || (j < height - 2 && _elementsMap[i, j + 2] == _elementsMap[i, j]))
								{
									if(!tilesForPowerUps.Contains(new Vector2(i, j)))
										tilesForPowerUps.Add(new Vector2(i, j));
								}
							}
						}
					}
				}
			}
		}
		// Powered cells keep their tile and type, so they stay on the board. Every other listed
		// cell explodes and is marked -1 for PopulateFromTop.
		foreach(Vector2 vt in tilesToBeDestroyed)
		{
			bool areYouForPowerUp = false;
			foreach(Vector2 vtt in tilesForPowerUps)
			{
				if(vtt.x == vt.x && vtt.y == vt.y)
				{
					_elementsReferences[(int)vt.x, (int)vt.y].GetComponent<TileScript>().EnablePowerUp();
					areYouForPowerUp = true;
					break;
				}
			}
			if(areYouForPowerUp)
				continue;
			_elementsReferences[(int)vt.x, (int)vt.y].GetComponent<TileScript>().TriggerExplosion();
			_elementsMap[(int)vt.x, (int)vt.y] = -1;
		}
		// Every tile in a swept row explodes. Each one also appends an entry so the score count
		// below includes it.
		for(int i = 0; i < width; i++)
		{
			foreach(int rtd in rowsToDestroy)
			{
				if(_elementsReferences[i, rtd] != null)
				{
					_elementsReferences[i, rtd].GetComponent<TileScript>().TriggerExplosion();
					_elementsMap[i, rtd] = -1;
					tilesToBeDestroyed.Add(new Vector2(i, rtd));
				}
			}
		}
		// Column sweeps work the same way. A cell in both a swept row and a swept column is
		// counted once per sweep.
		for(int j = 0; j < height; j++)
		{
			foreach(int ctd in columnsToDestroy)
			{
				if(_elementsReferences[ctd, j] != null)
				{
					_elementsReferences[ctd, j].GetComponent<TileScript>().TriggerExplosion();
					_elementsMap[ctd, j] = -1;
					tilesToBeDestroyed.Add(new Vector2(ctd, j));
				}
			}
		}

		// Score grows by count × scorePerTile. For example, three tiles at 10 points add 30. The
		// sound pitch is 1 + 0.25 × scoreMultiplier, so the second chain step plays at 1.25.
		if(tilesToBeDestroyed.Count > 0)
		{
			soundMan.PlaySound(0, 1 + 0.25f*scoreMultiplier, false);
			scoreMultiplier++;
			score += tilesToBeDestroyed.Count * scorePerTile;

			// Colour is read from the prefab name, which Instantiate suffixes with "(Clone)".
			// Names not listed are not counted. The collector's colors count every cleared tile by
			// that name; its rewards multiply them.
			GameObject collector = GameObject.Find("Collector");
			Date collectorDate = collector != null ? collector.GetComponent<Date>() : null;
			foreach (var item in tilesToBeDestroyed) 
			{
				string clearedName = _elementsReferences [(int)item.x, (int)item.y].name;
				if (collectorDate != null && collectorDate.colors.ContainsKey(clearedName))
					collectorDate.colors[clearedName]++;
				switch(clearedName)
				{
				case "Black(Clone)":
					{
						soundMan.PlaySound (0, 1+0.25f * scoreMultiplier, false);
						scoreTest2 [0]++;
						break;
					}	
				case "Blue(Clone)":
					{
						soundMan.PlaySound (1, 1+0.25f * scoreMultiplier, false);
						scoreTest2 [1]++;
						break;
					}	
				case "Green(Clone)":
					{
						soundMan.PlaySound (0, 1+0.25f * scoreMultiplier, false);
						scoreTest2 [2]++;
						break;
					}	
				case "Orange(Clone)":
					{
						soundMan.PlaySound (0, 1+0.25f * scoreMultiplier, false);
						scoreTest2 [3]++;
						break;
					}	
				case "Red(Clone)":
					{
						soundMan.PlaySound (0, 1+0.25f * scoreMultiplier, false);
						scoreTest2 [4]++;
						break;
					}	
				case "Yellow(Clone)":
					{
						soundMan.PlaySound (0, 1+0.25f * scoreMultiplier, false);
						scoreTest2 [6]++;
						break;
					}	
				case "White(Clone)":
					{
						soundMan.PlaySound (2, 1+0.25f * scoreMultiplier, false);
						scoreTest2 [5]++;
						break;
					}	
				}
			}

			// Same count the score used, including entries from row and column sweeps.
			scoreTest += tilesToBeDestroyed.Count;
		
				

			// Now that deleted tiles are marked, iterate upwards to find suitable tile to drop down
			PopulateFromTop();
			// Clearing the direction stops Update from treating the next frames as a pending swap
			// while the cascade falls.
			_lastTileMovedMovement = TileScript.Direction.None;
		}
		else 
		{
			// No match found. On the player's own swap, the tiles are swapped back. After a chain,
			// input returns if a move exists; otherwise the no-moves state starts and the panel
			// shows for availibleDelayMS. Every path resets the chain counter.
			if(scoreMultiplier == 0)
			{
				UndoMoveTile();
			}
			else if(AvailableMoves())
			{
				EnableColliders(true);
			}
			else
			{
				_noMoreMoves = true;
				availible.SetActive(true);
				_availibleTimer = availibleDelayMS;
			}
			scoreMultiplier = 0;
		}
	}

	/// <summary>
	/// Repeats the last swipe from the same cell. After the commit, the swiped cell holds the
	/// partner tile, so the same direction moves both tiles back.
	/// </summary>
	private void UndoMoveTile()
	{
		MoveTile(_lastTileMoved, _lastTileMovedMovement, true);
		_isUndoing = true;
	}

	/// <summary>
	/// Returns true as soon as any one-step move would form a triple. Each if groups three related
	/// placements. It is used to validate new boards, end chains, and stop repopulation and shuffle
	/// loops.
	/// </summary>
	private bool AvailableMoves()
	{
		for (int i = 0; i < width; i++) 
		{
			// Every pattern is anchored at (i, j); the bounds checks keep each neighbour inside
			// the grid before it is read.
			for (int j = 0; j < height; j++) 
			{
				// HERE BE SOME MONSTERS
				if((i < width - 2 && j > 0 && _elementsMap[i + 1, j - 1] == _elementsMap[i, j] && _elementsMap[i + 2, j] == _elementsMap[i, j])
					|| (i > 0 && i < width - 1 && j < height - 1 && _elementsMap[i - 1, j + 1] == _elementsMap[i, j] && _elementsMap[i + 1, j + 1] == _elementsMap[i, j])
					|| (i > 1 && j > 0 && _elementsMap[i - 2, j] == _elementsMap[i, j] && _elementsMap[i - 1, j - 1] == _elementsMap[i, j]))
					return true;
				// For example, (i+1,j+1) and (i+2,j+1) match (i,j), so moving (i,j) up completes
				// the row at j+1.
				if((i < width - 2 && j < height - 2 && _elementsMap[i + 1, j + 1] == _elementsMap[i, j] && _elementsMap[i + 2, j + 1] == _elementsMap[i, j])
					|| (i > 0 && i < width - 1 && j > 0 && _elementsMap[i - 1, j - 1] == _elementsMap[i, j] && _elementsMap[i + 1, j - 1] == _elementsMap[i, j])
					|| (i > 1 && j < height - 2 && _elementsMap[i - 2, j + 1] == _elementsMap[i, j] && _elementsMap[i - 1, j + 1] == _elementsMap[i, j]))
					return true;
				if((i < width - 2 && j > 1 && _elementsMap[i + 1, j - 1] == _elementsMap[i, j] && _elementsMap[i, j - 2] == _elementsMap[i, j])
					|| (i > 0 && j < height - 1 && j > 0 && _elementsMap[i - 1, j + 1] == _elementsMap[i, j] && _elementsMap[i - 1, j - 1] == _elementsMap[i, j])
					|| (i < width - 2 && j < height - 2 && _elementsMap[i, j + 2] == _elementsMap[i, j] && _elementsMap[i + 1, j + 1] == _elementsMap[i, j]))
					return true;
				if((i > 0 && j > 2 && _elementsMap[i - 1, j - 1] == _elementsMap[i, j] && _elementsMap[i, j - 2] == _elementsMap[i, j])
					|| (i < width - 1 && j < height - 1 && j > 0 && _elementsMap[i + 1, j + 1] == _elementsMap[i, j] && _elementsMap[i + 1, j - 1] == _elementsMap[i, j])
					|| (i > 0 && j < height - 2 && _elementsMap[i, j] == _elementsMap[i - 1, j + 1] && _elementsMap[i, j + 2] == _elementsMap[i, j]))
					return true;
				if((i < width - 2 && j > 0 && _elementsMap[i + 1, j] == _elementsMap[i, j] && _elementsMap[i + 2, j - 1] == _elementsMap[i, j])
					|| (i > 0 && i < width - 1 && j > 0 && _elementsMap[i - 1, j] == _elementsMap[i, j] && _elementsMap[i + 1, j - 1] == _elementsMap[i, j])
					|| (i > 1 && j < height - 1 && _elementsMap[i - 2, j + 1] == _elementsMap[i, j] && _elementsMap[i - 1, j + 1] == _elementsMap[i, j]))
					return true;
				if((i < width - 2 && j < height - 1 && _elementsMap[i + 1, j] == _elementsMap[i, j] && _elementsMap[i + 2, j + 1] == _elementsMap[i, j])
					|| (i > 0 && i < width - 1 && j < height - 1 && _elementsMap[i - 1, j] == _elementsMap[i, j] && _elementsMap[i + 1, j + 1] == _elementsMap[i, j])
					|| (i > 1 && j > 0 && _elementsMap[i - 2, j - 1] == _elementsMap[i, j] && _elementsMap[i - 1, j - 1] == _elementsMap[i, j]))
					return true;
				if((i < width - 2 && j < height - 1 && _elementsMap[i + 2, j + 1] == _elementsMap[i, j] && _elementsMap[i + 1, j + 1] == _elementsMap[i, j])
					|| (i > 0 && i < width - 1 && j > 0 && _elementsMap[i - 1, j - 1] == _elementsMap[i, j] && _elementsMap[i + 1, j] == _elementsMap[i, j])
					|| (i > 1 && j > 0 && _elementsMap[i - 2, j - 1] == _elementsMap[i, j] && _elementsMap[i - 1, j] == _elementsMap[i, j]))
					return true;
				if((i < width - 2 && j > 0 && _elementsMap[i + 1, j - 1] == _elementsMap[i, j] && _elementsMap[i + 2, j - 1] == _elementsMap[i, j])
					|| (i > 0 && i < width - 1 && j < height - 1 && _elementsMap[i - 1, j + 1] == _elementsMap[i, j] && _elementsMap[i + 1, j] == _elementsMap[i, j])
					|| (i > 1 && j < height - 1 && _elementsMap[i - 2, j + 1] == _elementsMap[i, j] && _elementsMap[i - 1, j] == _elementsMap[i, j]))
					return true;
				if((i > 0 && j > 1 && _elementsMap[i - 1, j - 1] == _elementsMap[i, j] && _elementsMap[i - 1, j - 2] == _elementsMap[i, j])
					|| (i < width - 1 && j > 0 && j < height - 1 && _elementsMap[i + 1, j + 1] == _elementsMap[i, j] && _elementsMap[i, j - 1] == _elementsMap[i, j])
					|| (i < width - 1 && j < height - 2 && _elementsMap[i + 1, j + 2] == _elementsMap[i, j] && _elementsMap[i, j + 1] == _elementsMap[i, j]))
					return true;
				if((i < width - 1 && j > 1 && _elementsMap[i + 1, j - 1] == _elementsMap[i, j] && _elementsMap[i + 1, j - 2] == _elementsMap[i, j])
					|| (i > 0 && j > 0 && j < height - 1 && _elementsMap[i - 1, j + 1] == _elementsMap[i, j] && _elementsMap[i, j - 1] == _elementsMap[i, j])
					|| (i > 0 && j < height - 2 && _elementsMap[i - 1, j + 2] == _elementsMap[i, j] && _elementsMap[i - 1, j + 1] == _elementsMap[i, j]))
					return true;
				if((i < width - 1 && j > 1 && _elementsMap[i, j - 1] == _elementsMap[i, j] && _elementsMap[i + 1, j - 2] == _elementsMap[i, j])
					|| (i < width - 1 && j > 0 && j < height - 1 && _elementsMap[i, j + 1] == _elementsMap[i, j] && _elementsMap[i + 1, j - 1] == _elementsMap[i, j])
					|| (i > 0 && j < height - 2 && _elementsMap[i - 1, j + 2] == _elementsMap[i, j] && _elementsMap[i - 1, j + 1] == _elementsMap[i, j]))
					return true;
				if((i > 0 && j > 1 && _elementsMap[i, j - 1] == _elementsMap[i, j] && _elementsMap[i - 1, j - 2] == _elementsMap[i, j])
					|| (i > 0 && j > 0 && j < height - 1 && _elementsMap[i, j + 1] == _elementsMap[i, j] && _elementsMap[i - 1, j - 1] == _elementsMap[i, j])
					|| (i < width - 1 && j < height - 2 && _elementsMap[i + 1, j + 2] == _elementsMap[i, j] && _elementsMap[i + 1, j + 1] == _elementsMap[i, j]))
					return true;
				// Gap patterns within one row. For example, with (i), (i+1) and (i+3) equal,
				// moving (i+3) left fills the gap at i+2.
				if((i < width - 3 && _elementsMap[i + 1, j] == _elementsMap[i, j] && _elementsMap[i + 3, j] == _elementsMap[i, j])
					|| (i > 0 && i < width - 2 && _elementsMap[i - 1, j] == _elementsMap[i, j] && _elementsMap[i + 2, j] == _elementsMap[i, j])
					|| (i > 2 && _elementsMap[i - 2, j] == _elementsMap[i, j] && _elementsMap[i - 3, j] == _elementsMap[i, j]))
					return true;
				if((i < width - 3 && _elementsMap[i + 2, j] == _elementsMap[i, j] && _elementsMap[i + 3, j] == _elementsMap[i, j])
					|| (i > 1 && i < width - 1 && _elementsMap[i - 2, j] == _elementsMap[i, j] && _elementsMap[i + 1, j] == _elementsMap[i, j])
					|| (i > 2 && _elementsMap[i - 3, j] == _elementsMap[i, j] && _elementsMap[i - 1, j] == _elementsMap[i, j]))
					return true;
				// The same gap patterns along a column. For example, with (j-3) and (j-2) equal to
				// (j), moving (i,j) down completes j-3..j-1.
				if((j > 2 && _elementsMap[i, j - 3] == _elementsMap[i, j] && _elementsMap[i, j - 2] == _elementsMap[i, j])
					|| (j > 0 && j < height - 2 && _elementsMap[i, j + 2] == _elementsMap[i, j] && _elementsMap[i, j - 1] == _elementsMap[i, j])
					|| (j < height - 3 && _elementsMap[i, j + 1] == _elementsMap[i, j] && _elementsMap[i, j + 3] == _elementsMap[i, j]))
					return true;
				if((j > 2 && _elementsMap[i, j - 1] == _elementsMap[i, j] && _elementsMap[i, j - 3] == _elementsMap[i, j])
					|| (j > 1 && j < height - 3 && _elementsMap[i, j + 1] == _elementsMap[i, j] && _elementsMap[i, j - 2] == _elementsMap[i, j])
					|| (j < height - 3 && _elementsMap[i, j + 2] == _elementsMap[i, j] && _elementsMap[i, j + 3] == _elementsMap[i, j]))
					return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Column by column, drops surviving tiles into the cleared cells below them and spawns fresh
	/// tiles above the top to fill what is left. For example, with rows 1 and 2 cleared in a 7-row
	/// column, rows 3..6 drop to 1..4 and two new tiles fill rows 5 and 6.
	/// </summary>
	private void PopulateFromTop()
	{
		for(int i = 0; i < width; i++)
		{
			// Find tiles that were marked as destroyed
			int fieldsScrewEmpty = 0;
			// Scanning bottom-up means fieldsScrewEmpty is always the number of cleared cells
			// below the current tile, which is exactly how far it must fall.
			for(int j = 0; j < height; j++)
			{
				if(_elementsMap[i, j] == -1)
				{
					// Empty and destroyed
					fieldsScrewEmpty++;
				}
				else
				{
					if(fieldsScrewEmpty > 0)
					{
						// Animation, TileScript coordinates and both arrays are all moved
						// together, so the next CheckMove reads the settled layout.
						_elementsReferences[i, j].GetComponent<TileScript>().MoveTo(_coordinates[i, j - fieldsScrewEmpty] + TransformV2(), cascadeTimeDuration);
						_elementsReferences[i, j].GetComponent<TileScript>().IsMoving = true;
						_elementsReferences[i, j].GetComponent<TileScript>().Coordinates = new Vector2(i, j - fieldsScrewEmpty);
						_elementsReferences[i, j - fieldsScrewEmpty] = _elementsReferences[i, j];
						_elementsReferences[i, j] = null;
						_elementsMap[i, j - fieldsScrewEmpty] = _elementsMap[i, j];
						// The vacated cell becomes -1 at once, so the map stays consistent until
						// the new tiles below fill the top slots.
						_elementsMap[i, j] = -1;

						_elementsMovingReferences.Add(_elementsReferences[i, j - fieldsScrewEmpty]);
						_cascadeIsInPlace = true;
					}
				}
			}
			// Now that we've found tiles that were missing, create new ones and move downwards into position
			for(int j = 0; j < fieldsScrewEmpty; j++)
			{
				// New types come from the fixed sequence, so cascades are the same on every run
				// from the same sequence position.
				int type = GenerationType();
				Vector3 tempCoor = _coordinates[i, height - 1] + TransformV2();
				// Spawn height is staggered: for two missing tiles, j = 0 starts two steps above
				// the top row and lands in row height-1, and j = 1 starts one step above and lands
				// in row height-2.
				tempCoor.y += ySeparationBetweenElements * (fieldsScrewEmpty - j);
				GameObject temp = Instantiate(elements[type], tempCoor, Quaternion.Euler(Vector3.zero)) as GameObject;
				// Make it a child of the grid and reset scale
				temp.transform.SetParent(transform);
				temp.transform.localScale = Vector3.one;
				// Move it downwards into place
				temp.GetComponent<TileScript>().MoveTo(_coordinates[i, height - 1 - j] + TransformV2(), cascadeTimeDuration);
				temp.GetComponent<TileScript>().IsMoving = true;
				// Set references and coordinates
				temp.GetComponent<TileScript>().ParentGrid = gameObject;
				temp.GetComponent<TileScript>().Coordinates = new Vector2(i, height - 1 - j);
				temp.GetComponent<TileScript>().TypeOfTile = type;
				_elementsMap[i, height - 1 - j] = type;
				_elementsReferences[i, height - 1 - j] = temp;
				_elementsMovingReferences.Add(_elementsReferences[i, height - 1 - j]);
			}
		}
		// Set even if no tile moved, so Update still calls CheckMove next frame and the chain can
		// end there.
		_cascadeIsInPlace = true;
	}

	/// <summary>
	/// Replaces the whole board until it has a move: clears the map, destroys the old tiles, builds
	/// a new board above the visible area and lets it fall. Triples are broken before each move
	/// check. Reaching it means the current map has no move, so the loop runs at least once.
	/// </summary>
	private void RepopulateGridWhenNoMoreMoves()
	{
		while(!AvailableMoves())
		{
			for(int i = 0; i < width; i++)
				for(int j = 0; j < height; j++)
					_elementsMap[i, j] = -1;
			// Destroy the old grid instantly (should be less visible)
			foreach(GameObject o in _elementsReferences)
					Destroy(o);
			for(int i = 0; i < width; i++)
			{
				for(int j = 0; j < height; j++)
				{
					// Full repopulation also draws from the fixed sequence, in column-major order.
					int type = GenerationType();
					// Make it start from off-grid screen
					Vector2 tempCoor = _coordinates[i, j];
					// The board is shifted up as a whole. With height 7 and spacing 1, the top row
					// sits at y = 3, so row 0 (y = -3) starts at -3 + 6 + 1 = 4, one step above
					// the top row, and the layout keeps its shape while falling.
					tempCoor.y += (_coordinates[i, height - 1] * 2).y + ySeparationBetweenElements;
					tempCoor += TransformV2();
					GameObject temp = Instantiate(elements[type], tempCoor, Quaternion.Euler(Vector3.zero)) as GameObject;
					temp.transform.SetParent(transform);
					temp.transform.localScale = Vector3.one;
					temp.GetComponent<TileScript>().MoveTo(_coordinates[i, j] + TransformV2(), cascadeTimeDuration);
					temp.GetComponent<TileScript>().ParentGrid = gameObject;
					temp.GetComponent<TileScript>().IsMoving = true;
					temp.GetComponent<TileScript>().Coordinates = new Vector2(i, j);
					temp.GetComponent<TileScript>().TypeOfTile = type;
					_elementsMap[i, j] = type;
					_elementsReferences[i, j] = temp;
				}
			}
			// Triples are broken before the loop's AvailableMoves check, so the accepted board has
			// no ready-made matches.
			CheckMatchesAfterRepopulation();
		}
		// Every new tile is tracked so Update can tell when the whole board has landed.
		foreach(GameObject o in _elementsReferences)
			_elementsMovingReferences.Add(o);

		_refillCascadeIsInPlace = true;
		_noMoreMoves = false;
	}

	/// <summary>
	/// Breaks every triple on a freshly repopulated board by replacing one tile with a random
	/// prefab dropped from above. It repeats whole scans until a scan replaces nothing.
	/// </summary>
	private void CheckMatchesAfterRepopulation()
	{
		bool destroyed = false;
		for(int i = 0; i < width; i++)
		{
			for(int j = 0; j < height; j++)
			{
				if(0 < i && i < width - 1 && _elementsMap[i - 1, j] == _elementsMap[i, j] && _elementsMap[i, j] == _elementsMap[i + 1, j] && _elementsMap[i, j] != -1)
				{
					// Integer Random.Range excludes the upper bound, so this is -1 or 0: the left
					// or centre tile of the triple is replaced.
					int rand = Random.Range(-1, 1);
					// Uses a random index over all prefabs rather than the fixed sequence.
					int type = Random.Range(0, elements.Length);
					Destroy(_elementsReferences[i + rand, j]);
					GameObject temp = Instantiate(elements[type], new Vector2(0, _coordinates[i, height - 1].y + ySeparationBetweenElements) + _coordinates[i + rand, j] + TransformV2(), Quaternion.Euler(Vector3.zero)) as GameObject;
					temp.transform.SetParent(transform);
					temp.transform.localScale = Vector3.one;
					temp.GetComponent<TileScript>().MoveTo(_coordinates[i + rand, j] + TransformV2(), cascadeTimeDuration);
					temp.GetComponent<TileScript>().ParentGrid = gameObject;
					temp.GetComponent<TileScript>().IsMoving = true;
					temp.GetComponent<TileScript>().Coordinates = new Vector2(i + rand, j);
					temp.GetComponent<TileScript>().TypeOfTile = type;
					_elementsMap[i + rand, j] = type;
					_elementsReferences[i + rand, j] = temp;
					destroyed = true;
				}
				if(0 < j && j < height - 1 && _elementsMap[i, j - 1] == _elementsMap[i, j] && _elementsMap[i, j] == _elementsMap[i, j + 1])
				{
					// Vertical case: the tile below the centre, or the centre itself, is replaced.
					int rand = Random.Range(-1, 1);
					int type = Random.Range(0, elements.Length);
					Destroy(_elementsReferences[i, j + rand]);
					GameObject temp = Instantiate(elements[type], new Vector2(0, _coordinates[i, height - 1].y + ySeparationBetweenElements) + _coordinates[i, j + rand] + TransformV2(), Quaternion.Euler(Vector3.zero)) as GameObject;
					temp.transform.SetParent(transform);
					temp.transform.localScale = Vector3.one;
					temp.GetComponent<TileScript>().MoveTo(_coordinates[i, j + rand] + TransformV2(), cascadeTimeDuration);
					temp.GetComponent<TileScript>().ParentGrid = gameObject;
					temp.GetComponent<TileScript>().IsMoving = true;
					temp.GetComponent<TileScript>().Coordinates = new Vector2(i, j + rand);
					temp.GetComponent<TileScript>().TypeOfTile = type;
					_elementsMap[i, j + rand] = type;
					_elementsReferences[i, j + rand] = temp;
					destroyed = true;
				}
			}
		}
		if(destroyed)
			CheckMatchesAfterRepopulation();
	}

	/// <summary>
	/// Permutes the existing tiles among the cells until a move exists, updating only the arrays
	/// and each tile's Coordinates. ShuffleScript animates the tiles into place afterwards. If no
	/// type has three tiles, it gives up and flags the refill path instead.
	/// </summary>
	private void Shuffle()
	{
		if(!CheckForAtLeastThreeOfAKind())
		{
			_cantShuffle = true;
			return;
		}
		while(!AvailableMoves())
		{
			// Each pass draws tiles from a fresh list without replacement, so every tile is placed
			// exactly once.
			List<GameObject> tiles = new List<GameObject>();
			foreach(GameObject o in _elementsReferences)
			{
				tiles.Add(o);
			}
			for(int i = 0; i < width; i++)
			{
				for(int j = 0; j < height; j++)
				{
					int rand = Random.Range(0, tiles.Count);
					_elementsReferences[i, j] = tiles[rand];
					_elementsReferences[i, j].GetComponent<TileScript>().Coordinates = new Vector2(i, j);
					// The map is rebuilt from each tile's own TypeOfTile, so types travel with
					// their objects.
					_elementsMap[i, j] = _elementsReferences[i, j].GetComponent<TileScript>().TypeOfTile;
					tiles.RemoveAt(rand);
				}
			}
		}
		// Runs after a move is found, to remove any triples the permutation created.
		CheckMatchesAfterShuffle();
		_shufflePerformed = true;
	}

	/// <summary>
	/// For each triple found, swaps the centre tile with a random cell in another column and
	/// another row, keeping arrays and Coordinates in step. It rescans until clean; if the clean
	/// board has no move, it calls Shuffle again, so the two methods recurse into each other until
	/// both conditions hold.
	/// </summary>
	private void CheckMatchesAfterShuffle()
	{
		bool destroyed = false;
		for(int i = 0; i < width; i++)
		{
			for(int j = 0; j < height; j++)
			{
				if(0 < i && i < width - 1 && _elementsMap[i - 1, j] == _elementsMap[i, j] && _elementsMap[i, j] == _elementsMap[i + 1, j] && _elementsMap[i, j] != -1)
				{
					int rand1 = Random.Range(0, width);
					int rand2 = Random.Range(0, height);
					int randDouble = Random.Range(-1, 1);
					while(rand1 == i)
					{
						rand1 = Random.Range(1, width) + randDouble;
					}
					while(rand2 == j)
					{
						rand2 = Random.Range(0, height);
					}
					GameObject temp = _elementsReferences[i, j];
					int tempMapValue = _elementsMap[i, j];
					_elementsReferences[i, j] = _elementsReferences[rand1, rand2];
					_elementsReferences[rand1, rand2] = temp;
					_elementsReferences[i, j].GetComponent<TileScript>().Coordinates = new Vector2(i, j);
					_elementsReferences[rand1, rand2].GetComponent<TileScript>().Coordinates = new Vector2(rand1, rand2);
					temp = null;
					_elementsMap[i, j] = _elementsMap[rand1, rand2];
					_elementsMap[rand1, rand2] = tempMapValue;
					destroyed = true;
				}
				if(0 < j && j < height - 1 && _elementsMap[i, j - 1] == _elementsMap[i, j] && _elementsMap[i, j] == _elementsMap[i, j + 1])
				{
					int rand1 = Random.Range(0, width);
					int rand2 = Random.Range(0, height);
					int randDouble = Random.Range(-1, 1);
					while(rand1 == i)
					{
						rand1 = Random.Range(0, width);
					}
					while(rand2 == j)
					{
						rand2 = Random.Range(1, height) + randDouble;
					}
					GameObject temp = _elementsReferences[i, j];
					int tempMapValue = _elementsMap[i, j];
					_elementsReferences[i, j] = _elementsReferences[rand1, rand2];
					_elementsReferences[rand1, rand2] = temp;
					_elementsReferences[i, j].GetComponent<TileScript>().Coordinates = new Vector2(i, j);
					_elementsReferences[rand1, rand2].GetComponent<TileScript>().Coordinates = new Vector2(rand1, rand2);
					temp = null;
					_elementsMap[i, j] = _elementsMap[rand1, rand2];
					_elementsMap[rand1, rand2] = tempMapValue;
					destroyed = true;
				}
			}
		}
		if(destroyed)
			CheckMatchesAfterShuffle();
		else if(!AvailableMoves())
			Shuffle();
	}

	/// <summary>
	/// Lays the grid out centred on the transform and fills it from the fixed sequence in
	/// column-major order: column 0 bottom to top, then column 1, and so on. From the same
	/// counterMassive, the same board results every time.
	/// </summary>
	private void PopulateGrid()
	{
		// use stepsizes above to separate elements on start, so they don't collide
		float halfwaySeparationX = -(((xSeparationBetweenElements * (width/2f)) - (xSeparationBetweenElements / 2f)));
		// Centring offset. For width 8 and spacing 1, it is -(4 - 0.5) = -3.5, so columns sit at
		// -3.5..3.5 around the grid position.
		float halfwaySeparationY = -(((ySeparationBetweenElements * (height/2f)) - (ySeparationBetweenElements / 2f)));
		for(int i = 0; i < width; i++)
		{
			for(int j = 0; j < height; j++)
			{
				// first store coordinates in array, so camera movement wont disturb element placing on each start
				_coordinates[i, j] = new Vector2(halfwaySeparationX + (i * xSeparationBetweenElements), halfwaySeparationY + (j * ySeparationBetweenElements));
				
				// first instantiate new element from Prefabs folder
				int type = GenerationType();

				// Tile and background cell share the position; the cell is pushed to z = 5 and is
				// not parented to the grid.
				GameObject temp = Instantiate(elements[type], _coordinates[i, j] + TransformV2(), Quaternion.Euler(Vector3.zero)) as GameObject;
				GameObject cm = Instantiate(cell, _coordinates[i, j] + TransformV2(), Quaternion.Euler(Vector3.zero)) as GameObject;
				cm.transform.position = new Vector3(cm.transform.position.x,cm.transform.position.y,5);
				temp.transform.SetParent(transform);
				temp.transform.localScale = Vector3.one;
				temp.GetComponent<TileScript>().ParentGrid = gameObject;
				temp.GetComponent<TileScript>().Coordinates = new Vector2(i, j);
				temp.GetComponent<TileScript>().TypeOfTile = type;
				_elementsMap[i, j] = type;
				_elementsReferences[i, j] = temp;
			}
		}
	}

	/// <summary>
	/// Type that replaces a tile of a starting triple: prefab 1 on the tutorial board.
	/// </summary>
	protected virtual int StartReplacementType()
	{
		return 1;
	}

	/// <summary>
	/// Removes starting triples deterministically: the right or upper tile of each triple is
	/// replaced immediately with the StartReplacementType prefab (the next figure when the triple
	/// is of that type) at the same spot, without animation. Scans repeat until one replaces
	/// nothing, and only then is the field marked initialized.
	/// </summary>
	private void CheckMatchesAtStart()
	{
		bool destroyed = false;
		for(int i = 0; i < width; i++)
		{
			for(int j = 0; j < height; j++)
			{
				if(0 < i && i < width - 1 && _elementsMap[i - 1, j] == _elementsMap[i, j] 
					&& _elementsMap[i, j] == _elementsMap[i + 1, j] && _elementsMap[i, j] != -1)
				{
					int rand = 1;
					int type = StartReplacementType();
					if (type == _elementsMap[i, j]) type = (type + 1) % figuresCount;
					// DestroyImmediate removes the old object before the scan continues, so no
					// object is left behind during the same frame.
					DestroyImmediate(_elementsReferences[i + rand, j]);
					GameObject temp = Instantiate(elements[type], _coordinates[i + rand, j] + TransformV2(), Quaternion.Euler(Vector3.zero)) as GameObject;
					temp.transform.SetParent(transform);
					temp.transform.localScale = Vector3.one;
					temp.GetComponent<TileScript>().ParentGrid = gameObject;
					temp.GetComponent<TileScript>().Coordinates = new Vector2(i + rand, j);
					temp.GetComponent<TileScript>().TypeOfTile = type;
					_elementsMap[i + rand, j] = type;
					_elementsReferences[i + rand, j] = temp;
					destroyed = true;
				}
				if(0 < j && j < height - 1 && _elementsMap[i, j - 1] == _elementsMap[i, j] 
					&& _elementsMap[i, j] == _elementsMap[i, j + 1])
				{
					int rand = 1;
					int type = StartReplacementType();
					if (type == _elementsMap[i, j]) type = (type + 1) % figuresCount;
					DestroyImmediate(_elementsReferences[i, j + rand]);
					GameObject temp = Instantiate(elements[type], _coordinates[i, j + rand] + TransformV2(), Quaternion.Euler(Vector3.zero)) as GameObject;
					temp.transform.SetParent(transform);
					temp.transform.localScale = Vector3.one;
					temp.GetComponent<TileScript>().ParentGrid = gameObject;
					temp.GetComponent<TileScript>().Coordinates = new Vector2(i, j + rand);
					temp.GetComponent<TileScript>().TypeOfTile = type;
					_elementsMap[i, j + rand] = type;
					_elementsReferences[i, j + rand] = temp;
					destroyed = true;
				}
			}
		}
		if(destroyed)
			CheckMatchesAtStart();
		else
			_fieldInitialized = true;
	}

	/// <summary>
	/// Called every frame while in the no-moves state. It waits refillGridDelayInMS, then removes
	/// the old board in the pattern set by CascadeBehavior. Once every tile is gone, it drops a new
	/// one through RepopulateGridWhenNoMoreMoves.
	/// </summary>
	private void RefillScript()
	{
		// If refillTimer is less that refillTimer move towards allowing to call RefillGrid()
		if(_refillTimer < refillGridDelayInMS)
			_refillTimer += Time.deltaTime * 1000;
		else
		{
			// Becomes true on the tick that finds no tile left to explode, which triggers
			// repopulation below.
			bool kaboom = false;
			switch(CascadeBehavior)
			{
			#region ExplodeAllAtOnce
			// Explodes everything in one frame and repopulates directly, without going through the
			// flag below.
			case CascadeRefill.ExplodeAllAtOnce:
				// Destroy all, repopulate and check for matches afterwards
				for(int i = 0; i < width; i++)
				{
					for(int j = 0; j < height; j++)
					{
						_elementsReferences[i, j].GetComponent<TileScript>().TriggerExplosion();
						_elementsReferences[i, j] = null;
					}
				}
				RepopulateGridWhenNoMoreMoves();
				break;
			#endregion

			#region ExplodeAtRandom
			case CascadeRefill.ExplodeAtRandom:
				// On the first frame, all tiles move into the pool and the grid is emptied. Later
				// frames explode one random pooled tile per DelayBetweenExplosionsInMS.
				if(_cascadeRefillReferences.Count == 0)
				{
					foreach(GameObject o in _elementsReferences)
						_cascadeRefillReferences.Add(o);
					for(int i = 0; i < width; i++)
					{
						for(int j = 0; j < height; j++)
						{
							_elementsReferences[i, j] = null;
						}
					}
				}
				_nextRefillExplosionTimer += Time.deltaTime * 1000;
				// Randomly destroy tiles and increment timer for next to be destroyed
				// repopulate when all destroyed
				if(_nextRefillExplosionTimer >= DelayBetweenExplosionsInMS)
				{
					// Draws a random index over the pool's current size, so each tile explodes
					// exactly once.
					GameObject randomTileToBeDestroyed = _cascadeRefillReferences[Random.Range(0, _cascadeRefillReferences.Count)];
					randomTileToBeDestroyed.GetComponent<TileScript>().TriggerExplosion();
					_cascadeRefillReferences.Remove(randomTileToBeDestroyed);
					_nextRefillExplosionTimer = 0;
				}
				if(_cascadeRefillReferences.Count == 0)
					kaboom = true;
				break;
			#endregion

			#region ExplodeLineByLineTopToDown
			// One whole row per tick, starting at the top. actionOccured is set when the row's
			// column 0 tile exploded. For height 7, ticks 1 to 7 clear rows 6 down to 0, and the
			// eighth tick reaches row 0 empty and sets kaboom.
			case CascadeRefill.ExplodeLineByLineTopToDown:
				_nextRefillExplosionTimer += Time.deltaTime * 1000;
				if(_nextRefillExplosionTimer >= DelayBetweenExplosionsInMS)
				{
					_nextRefillExplosionTimer = 0;
					bool actionOccured = false;
					for(int i = height - 1; i >= 0; i--)
					{
						for(int j = width - 1; j >= 0; j--)
						{
							if(_elementsReferences[j, i] != null)
							{
								_elementsReferences[j, i].GetComponent<TileScript>().TriggerExplosion();
								_elementsReferences[j, i] = null;
								if(j == 0)
									actionOccured = true;
							}
						}
						if(actionOccured)
							break;
						if(i == 0)
							kaboom = true;
					}
				}
				break;
			#endregion

			#region ExplodeLineByLineDownToTop
			// One whole row per tick, bottom first; the row counts as done when its last column's
			// tile exploded.
			case CascadeRefill.ExplodeLineByLineDownToTop:
				_nextRefillExplosionTimer += Time.deltaTime * 1000;
				if(_nextRefillExplosionTimer >= DelayBetweenExplosionsInMS)
				{
					_nextRefillExplosionTimer = 0;
					bool actionOccured = false;
					for(int i = 0; i < height; i++)
					{
						for(int j = 0; j < width; j++)
						{
							if(_elementsReferences[j, i] != null)
							{
								_elementsReferences[j, i].GetComponent<TileScript>().TriggerExplosion();
								_elementsReferences[j, i] = null;
								if(j == width - 1)
									actionOccured = true;
							}
						}
						if(actionOccured)
							break;
						if(i == height - 1)
							kaboom = true;
					}
				}
				break;
			#endregion

			#region ExplodeLineByLineLeftToRight
			// One whole column per tick, left first; the column counts as done when its top tile
			// exploded.
			case CascadeRefill.ExplodeLineByLineLeftToRight:
				_nextRefillExplosionTimer += Time.deltaTime * 1000;
				if(_nextRefillExplosionTimer >= DelayBetweenExplosionsInMS)
				{
					_nextRefillExplosionTimer = 0;
					bool actionOccured = false;
					for(int i = 0; i < width; i++)
					{
						for(int j = 0; j < height; j++)
						{
							if(_elementsReferences[i, j] != null)
							{
								_elementsReferences[i, j].GetComponent<TileScript>().TriggerExplosion();
								_elementsReferences[i, j] = null;
								if(j == height - 1)
									actionOccured = true;
							}
						}
						if(actionOccured)
							break;
						if(i == width - 1)
							kaboom = true;
					}
				}
				break;
			#endregion

			#region ExplodeLineByLineRightToLeft
			// One whole column per tick, right first; the column counts as done when its bottom
			// tile exploded.
			case CascadeRefill.ExplodeLineByLineRightToLeft:
				_nextRefillExplosionTimer += Time.deltaTime * 1000;
				if(_nextRefillExplosionTimer >= DelayBetweenExplosionsInMS)
				{
					_nextRefillExplosionTimer = 0;
					bool actionOccured = false;
					for(int i = width - 1; i >= 0; i--)
					{
						for(int j = height - 1; j >= 0; j--)
						{
							if(_elementsReferences[i, j] != null)
							{
								_elementsReferences[i, j].GetComponent<TileScript>().TriggerExplosion();
								_elementsReferences[i, j] = null;
								if(j == 0)
									actionOccured = true;
							}
						}
						if(actionOccured)
							break;
						if(i == 0)
							kaboom = true;
					}
				}
				break;
			#endregion

			#region ExplodeOneByOneFromTopLeft
			// One tile per tick: the first remaining tile scanning rows top-down, each left to
			// right. An 8 × 7 board takes 56 ticks, and the 57th finds none and sets kaboom.
			case CascadeRefill.ExplodeOneByOneFromTopLeft:
				_nextRefillExplosionTimer += Time.deltaTime * 1000;
				if(_nextRefillExplosionTimer >= DelayBetweenExplosionsInMS)
				{
					_nextRefillExplosionTimer = 0;
					bool tileDestroyed = false;
					for(int j = height - 1; j >= 0; j--)
					{
						for(int i = 0; i < width; i++)
						{
							if(_elementsReferences[i, j] != null)
							{
								_elementsReferences[i, j].GetComponent<TileScript>().TriggerExplosion();
								_elementsReferences[i, j] = null;
								tileDestroyed = true;
								break;
							}
						}
						if(tileDestroyed)
							break;
						if(j == 0)
							kaboom = true;
					}
				}
				break;
			#endregion

			#region ExplodeOneByOneFromTopRight
			// One tile per tick, rows top-down, each scanned right to left.
			case CascadeRefill.ExplodeOneByOneFromTopRight:
				_nextRefillExplosionTimer += Time.deltaTime * 1000;
				if(_nextRefillExplosionTimer >= DelayBetweenExplosionsInMS)
				{
					_nextRefillExplosionTimer = 0;
					bool tileDestroyed = false;
					for(int j = height - 1; j >= 0; j--)
					{
						for(int i = width - 1; i >= 0; i--)
						{
							if(_elementsReferences[i, j] != null)
							{
								_elementsReferences[i, j].GetComponent<TileScript>().TriggerExplosion();
								_elementsReferences[i, j] = null;
								tileDestroyed = true;
								break;
							}
						}
						if(tileDestroyed)
							break;
						if(j == 0)
							kaboom = true;
					}
				}
				break;
			#endregion

			#region ExplodeOneByOneFromBottomLeft
			// One tile per tick, rows bottom-up, each scanned left to right.
			case CascadeRefill.ExplodeOneByOneFromBottomLeft:
				_nextRefillExplosionTimer += Time.deltaTime * 1000;
				if(_nextRefillExplosionTimer >= DelayBetweenExplosionsInMS)
				{
					_nextRefillExplosionTimer = 0;
					bool tileDestroyed = false;
					for(int j = 0; j < height; j++)
					{
						for(int i = 0; i < width; i++)
						{
							if(_elementsReferences[i, j] != null)
							{
								_elementsReferences[i, j].GetComponent<TileScript>().TriggerExplosion();
								_elementsReferences[i, j] = null;
								tileDestroyed = true;
								break;
							}
						}
						if(tileDestroyed)
							break;
						if(j == height - 1)
							kaboom = true;
					}
				}
				break;
			#endregion

			#region ExplodeOneByOneFromBottomRight
			// One tile per tick, rows bottom-up, each scanned right to left.
			case CascadeRefill.ExplodeOneByOneFromBottomRight:
				_nextRefillExplosionTimer += Time.deltaTime * 1000;
				if(_nextRefillExplosionTimer >= DelayBetweenExplosionsInMS)
				{
					_nextRefillExplosionTimer = 0;
					bool tileDestroyed = false;
					for(int j = 0; j < height; j++)
					{
						for(int i = width - 1; i >= 0; i--)
						{
							if(_elementsReferences[i, j] != null)
							{
								_elementsReferences[i, j].GetComponent<TileScript>().TriggerExplosion();
								_elementsReferences[i, j] = null;
								tileDestroyed = true;
								break;
							}
						}
						if(tileDestroyed)
							break;
						if(j == height - 1)
							kaboom = true;
					}
				}
				break;
			#endregion

			#region ExplodeOneByOneFromTopLeftZigZag
			// Snake order from the top: even rows are scanned left to right and odd rows right to
			// left. With height 7, the top row 6 goes left to right and row 5 comes back right to
			// left.
			case CascadeRefill.ExplodeOneByOneFromTopLeftZigZag:
				_nextRefillExplosionTimer += Time.deltaTime * 1000;
				if(_nextRefillExplosionTimer >= DelayBetweenExplosionsInMS)
				{
					_nextRefillExplosionTimer = 0;
					bool tileDestroyed = false;
					for(int j = height - 1; j >= 0; j--)
					{
						if(j % 2 == 0)
						{
							for(int i = 0; i < width; i++)
							{
								if(_elementsReferences[i, j] != null)
								{
									_elementsReferences[i, j].GetComponent<TileScript>().TriggerExplosion();
									_elementsReferences[i, j] = null;
									tileDestroyed = true;
									break;
								}
							}
							if(tileDestroyed)
								break;
							if(j == 0)
								kaboom = true;
						}
						else
						{
							for(int i = width - 1; i >= 0; i--)
							{
								if(_elementsReferences[i, j] != null)
								{
									_elementsReferences[i, j].GetComponent<TileScript>().TriggerExplosion();
									_elementsReferences[i, j] = null;
									tileDestroyed = true;
									break;
								}
							}
						}
						if(tileDestroyed)
							break;
						if(j == 0)
							kaboom = true;
					}
				}
				break;
			#endregion

			#region ExplodeOneByOneFromTopRightZigZag
			// Snake order with the opposite parity: odd rows left to right, even rows right to
			// left.
			case CascadeRefill.ExplodeOneByOneFromTopRightZigZag:
				_nextRefillExplosionTimer += Time.deltaTime * 1000;
				if(_nextRefillExplosionTimer >= DelayBetweenExplosionsInMS)
				{
					_nextRefillExplosionTimer = 0;
					bool tileDestroyed = false;
					for(int j = height - 1; j >= 0; j--)
					{
						if(j % 2 != 0)
						{
							for(int i = 0; i < width; i++)
							{
								if(_elementsReferences[i, j] != null)
								{
									_elementsReferences[i, j].GetComponent<TileScript>().TriggerExplosion();
									_elementsReferences[i, j] = null;
									tileDestroyed = true;
									break;
								}
							}
							if(tileDestroyed)
								break;
							if(j == 0)
								kaboom = true;
						}
						else
						{
							for(int i = width - 1; i >= 0; i--)
							{
								if(_elementsReferences[i, j] != null)
								{
									_elementsReferences[i, j].GetComponent<TileScript>().TriggerExplosion();
									_elementsReferences[i, j] = null;
									tileDestroyed = true;
									break;
								}
							}
						}
						if(tileDestroyed)
							break;
						if(j == 0)
							kaboom = true;
					}
				}
				break;
			#endregion

			#region ExplodeOneByOneFromBottomLeftZigZag
			// Snake order from the bottom: row 0 left to right, row 1 right to left, and so on.
			case CascadeRefill.ExplodeOneByOneFromBottomLeftZigZag:
				_nextRefillExplosionTimer += Time.deltaTime * 1000;
				if(_nextRefillExplosionTimer >= DelayBetweenExplosionsInMS)
				{
					_nextRefillExplosionTimer = 0;
					bool tileDestroyed = false;
					for(int j = 0; j < height; j++)
					{
						if(j % 2 == 0)
						{
							for(int i = 0; i < width; i++)
							{
								if(_elementsReferences[i, j] != null)
								{
									_elementsReferences[i, j].GetComponent<TileScript>().TriggerExplosion();
									_elementsReferences[i, j] = null;
									tileDestroyed = true;
									break;
								}
							}
							if(tileDestroyed)
								break;
							if(j == height - 1)
								kaboom = true;
						}
						else
						{
							for(int i = width - 1; i >= 0; i--)
							{
								if(_elementsReferences[i, j] != null)
								{
									_elementsReferences[i, j].GetComponent<TileScript>().TriggerExplosion();
									_elementsReferences[i, j] = null;
									tileDestroyed = true;
									break;
								}
							}
						}
						if(tileDestroyed)
							break;
						if(j == height - 1)
							kaboom = true;
					}
				}
				break;
			#endregion

			#region ExplodeOneByOneFromBottomRightZigZag
			// Snake order from the bottom with opposite parity: row 0 right to left, row 1 left to
			// right.
			case CascadeRefill.ExplodeOneByOneFromBottomRightZigZag:
				_nextRefillExplosionTimer += Time.deltaTime * 1000;
				if(_nextRefillExplosionTimer >= DelayBetweenExplosionsInMS)
				{
					_nextRefillExplosionTimer = 0;
					bool tileDestroyed = false;
					for(int j = 0; j < height; j++)
					{
						if(j % 2 != 0)
						{
							for(int i = 0; i < width; i++)
							{
								if(_elementsReferences[i, j] != null)
								{
									_elementsReferences[i, j].GetComponent<TileScript>().TriggerExplosion();
									_elementsReferences[i, j] = null;
									tileDestroyed = true;
									break;
								}
							}
							if(tileDestroyed)
								break;
							if(j == 0)
								kaboom = true;
						}
						else
						{
							for(int i = width - 1; i >= 0; i--)
							{
								if(_elementsReferences[i, j] != null)
								{
									_elementsReferences[i, j].GetComponent<TileScript>().TriggerExplosion();
									_elementsReferences[i, j] = null;
									tileDestroyed = true;
									break;
								}
							}
						}
						if(tileDestroyed)
							break;
						if(j == height - 1)
							kaboom = true;
					}
				}
				break;
			#endregion

			default: break;
			}
			// Clears the no-shuffle fallback and resets the delay, so the next no-moves state
			// starts with a fresh wait.
			if(kaboom)
			{
				_cantShuffle = false;
				RepopulateGridWhenNoMoreMoves();
				_refillTimer = 0;
			}
		}
	}

	/// <summary>
	/// Per-frame shuffle state machine. Shuffle rearranges the arrays once, then the tiles are
	/// animated into their new cells over several frames, and input returns when they land. With no
	/// type occurring three times, it hands the frame to RefillScript instead.
	/// </summary>
	private void ShuffleScript()
	{
		if(_cantShuffle)
		{
			RefillScript();
			return;
		}
		switch(shuffleBehavior)
		{
		// Phases: wait shuffleDelayInMS; send all tiles to the grid origin; wait for arrival; hold
		// until the timer passes shuffleDelayInMS + shuffleTimeSpentWaitingInCenterInMS; send them
		// to their new cells; wait for landing. With a 500 ms delay and a 300 ms hold, tiles leave
		// the centre once the timer passes 800.
		case ShuffleRefill.GoToCenterThenShuffle:
			if(!_shufflePerformed)
			{
				Shuffle();
			}
			else if(_shufflePerformed)
			{
				if(_shuffleTimer < shuffleDelayInMS)
					_shuffleTimer += Time.deltaTime * 1000;
				else if(!_areTilesIntheMiddle && !_isShuffleRearrangingInPlace)
				{
					for(int i = 0; i < width; i++)
						for(int j = 0; j < height; j++)
							_elementsReferences[i, j].GetComponent<TileScript>().MoveTo(TransformV2(), cascadeTimeDuration);
					_isShuffleRearrangingInPlace = true;
				}
				else if(_isShuffleRearrangingInPlace && !_areTilesIntheMiddle)
				{
					_areTilesIntheMiddle = true;
					// Arrival is judged from every tile on the board, as in ShuffleAllAtOnce.
					foreach(GameObject o in _elementsReferences)
					{
						if(o.GetComponent<TileScript>().IsMoving)
						{
							_areTilesIntheMiddle = false;
							break;
						}
					}
					if(_areTilesIntheMiddle)
					{
						_isShuffleRearrangingInPlace = false;
					}
				}
				else if(!_isShuffleRearrangingInPlace && _areTilesIntheMiddle)
				{
					if(_shuffleTimer < shuffleDelayInMS + shuffleTimeSpentWaitingInCenterInMS)
						_shuffleTimer += Time.deltaTime * 1000;
					else
					{
						for(int i = 0; i < width; i++)
							for(int j = 0; j < height; j++)
								_elementsReferences[i, j].GetComponent<TileScript>().MoveTo(_coordinates[i, j] + TransformV2(), cascadeTimeDuration);
						_isShuffleRearrangingInPlace = true;
					}
				}
				else if(_isShuffleRearrangingInPlace && _areTilesIntheMiddle)
				{
					bool over = true;
					foreach(GameObject o in _elementsReferences)
					{
						if(o.GetComponent<TileScript>().IsMoving)
						{
							over = false;
							break;
						}
					}
					// Resets every phase flag and the timer, so the next no-moves state starts
					// from the first phase.
					if(over)
					{
						_noMoreMoves = false;
						_shufflePerformed = false;
						_isShuffleRearrangingInPlace = false;
						_areTilesIntheMiddle = false;
						EnableColliders(true);
						_shuffleTimer = 0;
					}
				}
			}
			break;
		// Phases: wait shuffleDelayInMS, send every tile straight to its new cell, then poll every
		// tile on the board until none is moving.
		case ShuffleRefill.ShuffleAllAtOnce:
			if(!_shufflePerformed)
			{
				Shuffle();
			}
			else if(!_isShuffleRearrangingInPlace)
			{
				if(_shuffleTimer < shuffleDelayInMS)
					_shuffleTimer += Time.deltaTime * 1000;
				else
				{
					for(int i = 0; i < width; i++)
						for(int j = 0; j < height; j++)
							_elementsReferences[i, j].GetComponent<TileScript>().MoveTo(_coordinates[i, j] + TransformV2(), cascadeTimeDuration);
					_isShuffleRearrangingInPlace = true;
				}
			}
			else
			{
				_isShuffleRearrangingInPlace = false;
				foreach(GameObject o in _elementsReferences)
				{
					if(o.GetComponent<TileScript>().IsMoving)
					{
						_isShuffleRearrangingInPlace = true;
						break;
					}
				}
				if(!_isShuffleRearrangingInPlace)
				{
					_noMoreMoves = false;
					_shufflePerformed = false;
					EnableColliders(true);
					_shuffleTimer = 0;
				}
			}
			break;
		}
	}

	/// <summary>
	/// Picks a random candidate cell from GetAllAvailableMoves and highlights it, retrying
	/// recursively when the pick is a White tile or next to one that is itself a candidate. After a
	/// failed attempt, the hint flag stays false and the hint timer stays at its delay, so Update
	/// tries again the next frame.
	/// </summary>
	private void ActivateHint()
	{
		List<Vector2> availableMoves = GetAllAvailableMoves();
		if(availableMoves.Count == 0)
			return;
		Vector2 tile = availableMoves[Random.Range(0, availableMoves.Count)];
		_currentHintedTile = _elementsReferences[(int)tile.x, (int)tile.y];
		// A lone candidate that is White gets no hint at all.
		if(_currentHintedTile.name.Equals("White(Clone)") && availableMoves.Count == 1)
			return;
		// Caps the retries: with 4 candidates, the third retry reaches 3 and ends the attempt
		// after resetting the counter.
		if (availibleRecoursiveCount >= availableMoves.Count-1) 
		{
			availibleRecoursiveCount = 0;
			return;
		}
		if(_currentHintedTile.name.Equals("White(Clone)") && availableMoves.Count > 1)
		{
			availibleRecoursiveCount ++;
			ActivateHint ();
		}
		// Removes the White neighbour's own entry from the candidates before retrying. The same
		// check follows for the other three sides.
		if((int)tile.y + 1 < height && _elementsReferences[(int)tile.x, (int)tile.y + 1].name.Equals("White(Clone)"))
		{
			for(int i = 0; i < availableMoves.Count; i++)
			{
				if(availableMoves[i].Equals(new Vector2((int)tile.x, (int)tile.y + 1)))
				{
					availibleRecoursiveCount ++;
					availableMoves.Remove(availableMoves[i]);
					ActivateHint();
				}
			}
		}
		if((int)tile.y - 1 >= 0 && _elementsReferences[(int)tile.x, (int)tile.y - 1].name.Equals("White(Clone)"))
		{
			for(int i = 0; i < availableMoves.Count; i++)
			{
				if(availableMoves[i].Equals(new Vector2((int)tile.x, (int)tile.y - 1)))
				{
					availibleRecoursiveCount ++;
					availableMoves.Remove(availableMoves[i]);
					ActivateHint();
				}
			}
		}
		if((int)tile.x + 1 < width && _elementsReferences[(int)tile.x + 1, (int)tile.y].name.Equals("White(Clone)"))
		{
			for(int i = 0; i < availableMoves.Count; i++)
			{
				if(availableMoves[i].Equals(new Vector2((int)tile.x + 1, (int)tile.y)))
				{
					availibleRecoursiveCount ++;
					availableMoves.Remove(availableMoves[i]);
					ActivateHint();
				}
			}
		}
		if((int)tile.x - 1 >= 0 && _elementsReferences[(int)tile.x - 1, (int)tile.y].name.Equals("White(Clone)"))
		{
			for(int i = 0; i < availableMoves.Count; i++)
			{
				if(availableMoves[i].Equals(new Vector2((int)tile.x - 1, (int)tile.y)))
				{
					availibleRecoursiveCount ++;
					availableMoves.Remove(availableMoves[i]);
					ActivateHint();
				}
			}
		}
		// Only the tile in _currentHintedTile is marked. DeactivateHint clears it on the next
		// swipe.
		_currentHintedTile.GetComponent<TileScript>().ActivateHint(true);
		_isHintInPlace = true;
	}

	/// <summary>
	/// Clears the highlight and restarts the idle countdown; called from MoveTile on every swipe
	/// while a hint is shown.
	/// </summary>
	private void DeactivateHint()
	{
		if(_currentHintedTile != null)
		{
			_currentHintedTile.GetComponent<TileScript>().ActivateHint(false);
			_currentHintedTile = null;
		}
		_isHintInPlace = false;
		_hintTimer = 0;
	}

	/// <summary>
	/// Returns the next type from the fixed sequence and advances the position, wrapping at the
	/// end. With 56 entries, the 57th call returns the first entry again. Every tile created by
	/// PopulateGrid, PopulateFromTop and RepopulateGridWhenNoMoreMoves takes its type from here.
	/// </summary>
	protected virtual int GenerationType() 
	{
		int masMassive = 0;

		masMassive = OverridedMassive2 [counterMassive];

		counterMassive++ ;

		if (counterMassive >= OverridedMassive2.Length) {

			counterMassive = 0;
		}
		return masMassive;
	}
}
