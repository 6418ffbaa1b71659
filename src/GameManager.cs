/*
 * Runs a tile-matching board. It builds a grid of randomly typed items from a stage layout and
 * lets the player swap two adjacent items, or slide a whole line when canMoveRow is set. It then
 * repeatedly clears runs of three or more and drops items down to refill the gaps. Board state
 * lives in parallel jagged arrays indexed [x][y], and each item's name "item_x_y" must match its
 * slot, because most methods read coordinates back from names while FixPosition rebuilds positions
 * and names from the tables. Update drives the countdown, idle hints and input, and Checking runs
 * each move's swap, clear, refill and end-of-move tests. The component is disabled in Start and
 * only runs after StartStage, and the static gm set in Awake lets static callers reach the
 * instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Item type per cell: 0 is a cell outside the layout, -1 a cleared slot waiting for a refill,
	/// and 1 up to the stage's itemCnt an item type.
	/// </summary>
	public int[][] levelState;
	/// <summary>
	/// Item transform per cell, with the same [x][y] indexing as levelState; null where the layout
	/// has no item.
	/// </summary>
	public Transform[][] itemTable;
	/// <summary>
	/// Nonzero while the cell under an item has not been cleared; the stage is won once every entry
	/// is 0. A shuffle keeps it unchanged.
	/// </summary>
	public int[][] cellState;
	public Transform[][] cellTable;

	/// <summary>
	/// Index into questOrder and GameStage.stages; CompleteStage increments it.
	/// </summary>
	public int curLevel;
	/// <summary>
	/// Per-stage settings: lv for the level label, lifeTime for the timer, itemCnt for how many
	/// item types are drawn.
	/// </summary>
	public List<QuestOrder> questOrder = new List<QuestOrder>();
	
	public GameObject itemPrefab;
	public GameObject cellPrefab;
	public GameObject scorePrefab;

	/// <summary>
	/// lvlH is the number of layout strings and bounds the second index; lvlW is the first string's
	/// length and bounds the first index.
	/// </summary>
	public int lvlH;
	public int lvlW;
	/// <summary>
	/// First and second picked items; both go back to null after a non-adjacent pair or when
	/// Checking finishes.
	/// </summary>
	public Transform hitA;
	public Transform hitB;
	/// <summary>
	/// Gates click selection; cleared while a board is built, a swap animates or Checking runs.
	/// </summary>
	public bool canClick;
	/// <summary>
	/// When set, a mouse press starts a line slide instead of a swap pick; SlidingRow clears it
	/// when the drag ends.
	/// </summary>
	public static bool canMoveRow;
	public float hitTime;
	public Ray ray;
	public RaycastHit hit;
	public LayerMask hitLayer;
	/// <summary>
	/// Time of the last finished move or hint refresh; Update shows a new hint after 5 seconds
	/// without either.
	/// </summary>
	public float lastSwapTime;

	/// <summary>
	/// Every item spawned for the current board, so MakeStage can destroy them; entries may already
	/// be destroyed, hence the null check there.
	/// </summary>
	public List<Transform> itemTRs = new List<Transform>();
	/// <summary>
	/// Scratch list that CheckMatch fills for one cell; AddDelItems merges it into deleteItems.
	/// </summary>
	public List<Transform> removeItems = new List<Transform>();
	public List<Transform> deleteItems = new List<Transform>();
	public List<Transform> moveItems = new List<Transform>();

	/// <summary>
	/// Candidate move groups built by isExistHint; ShowHint blinks one of them at random.
	/// </summary>
	public List<List<Transform>> questHints = new List<List<Transform>>();

	public static int totalScore;
	public UILabel txtTime;	
	public UILabel txtScore;
	public UILabel txtLevel;
	public GUIText txtMilk;
	/// <summary>
	/// The material's _Cutoff is the bottle's fill meter: MakeStage sets it to 1 and ShowUpScore
	/// lowers it.
	/// </summary>
	public Renderer milkBottle;

	public GameObject levelComplete;
	public GameObject levelFail;
	public GameObject levelTutorial;
	public GameObject levelPause;

	public AudioStore audStore;

	public bool testCheck;
	public bool printStatus;

	public int nContinue = 6;
	public int nShuffle = 6;
	/// <summary>
	/// Remaining seconds; Update counts it down and MakeStage reloads it from lifeTime unless
	/// shuffling.
	/// </summary>
	public float playTime = 1f;
	int secs = 0;
	string str_Time = string.Empty;

	/// <summary>
	/// Set in Awake; the static methods reach the instance through it.
	/// </summary>
	static GameManager gm = null;
	/// <summary>
	/// While set, Update returns before the timer, hints and all input; DoNMM sets it and MakeStage
	/// clears it.
	/// </summary>
	bool b_TimePaused = false;
	/// <summary>
	/// Makes the next MakeStage rebuild only the items, keeping cells, cellState, playTime and the
	/// milk bottle; MakeStage clears it.
	/// </summary>
	bool b_Shuffling = false;

	void Log(string str)
	{
		St.Log(str);
	}
	
	void Awake()
	{
		gm = this;
	}

	// Use this for initialization
	void Start () {
		audStore = FindObjectOfType(typeof (AudioStore)) as AudioStore;
		// Keeps Update from running until StartStage enables the component.
		this.enabled = false;
	}

	/// <summary>
	/// True while Replacing runs; Checking waits on it.
	/// </summary>
	public bool bRep;
	
	// Update is called once per frame
	void Update () {

		// test code
		if(testCheck)
		{
			StartCoroutine(MakeStage());
			testCheck = false;
		}
		if(printStatus)
		{
			PrintStatus();
			printStatus = false;
		}

		if(b_TimePaused)
		{
			return;
		}

		// playTime
		if(playTime > 0)
		{
			// The (int) cast binds to playTime before the division, giving whole minutes: 125.4
			// seconds gives 125/60 = 2 and secs 5, shown as "2:05".
			str_Time = "" + (int)playTime/60 + ":";
			secs = (int)playTime % 60;
			if(secs <= 9)
			{
				str_Time += "0";
			}
			str_Time += secs;
			txtTime.text = str_Time;
			playTime -= Time.deltaTime;

			// isExistHint rebuilds questHints before ShowHint draws from it, so ShowHint never
			// picks from an empty list here.
			if((Time.time - lastSwapTime) > 5.0f)
			{
				HideHints();
				if(isExistHint())
				{
					ShowHint();
				}
				lastSwapTime = Time.time;
			}
		}
		else if(playTime < 0 && canClick)
		{
			// Time has run out, so the stage fails unless every cell is already cleared; the
			// canClick test keeps this from firing in the middle of a move's cascade.
			if(!isCompletedAll())
			{
				FailStage();
				canClick = false;
				return;
			}
		}

		// slide row or ready to click without row
		if(canMoveRow)
		{
			if(Input.GetMouseButtonDown(0))
			{
				St.Log("GameManager canMoveRow GetMouseButtonDown");
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				if(Physics.Raycast(ray, out hit, float.PositiveInfinity, hitLayer))
				{
					if(hit.collider.tag == "item")
					{
						// GetCol returns the second number in the name, the y index, so the slide
						// moves every item with that y across all x.
						StartCoroutine(SlidingRow(GetCol(hit.collider.name)));
					}
				}
			}
			// In slide mode Update ends here, so swap clicks and arrow keys are ignored.
			return;
		}
		else
		{
			if(Input.GetMouseButtonUp(0) && canClick)
			{
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				if(Physics.Raycast(ray, out hit, float.PositiveInfinity, hitLayer))
				{
					if(hit.collider.name.ToLower().Contains("btn_music") || hit.collider.name.ToLower().Contains("btn_sound"))
					{
						return;
					}

					// The first pick is highlighted through its second material. The second pick
					// removes that highlight and either starts the move or, if the two are not
					// adjacent, drops both so the next click starts over.
					if(hitA == null)
					{
						hitA = hit.collider.transform;
						hitA.renderer.materials[1].mainTexture = Resources.Load("back_sel") as Texture2D;
						AudioStore.Play("selectJ", 1.0f);
					}
					else if(hitB == null)
					{
						hitB = hit.collider.transform;
						hitA.renderer.materials[1].mainTexture = Resources.Load("back_empty") as Texture2D;

						if(CanSwipe(hitA, hitB))
						{
							AudioStore.Play("moveJ", 1.0f);
							StartCoroutine(Checking());
						}
						else
						{
							hitA = null;
							hitB = null;
						}
					}
				}
			}
		}

		// Either arrow key completes the current stage, since GoLevel ignores the direction.
		if(Input.GetKeyUp(KeyCode.RightArrow))
		{
			GoLevel(true);
		}
		else if(Input.GetKeyUp(KeyCode.LeftArrow))
		{
			GoLevel(false);
		}
	}

	/// <summary>
	/// Hides the overlay panels, then builds the stage at curLevel through AfterCompleteStage,
	/// which loads the end scene instead once past the last stage.
	/// </summary>
	public void StartStage()
	{
		this.enabled = true;
		levelTutorial.SetActive(false);
		levelComplete.SetActive(false);
		levelFail.SetActive(false);
		AfterCompleteStage();
	}

	/// <summary>
	/// Rebuilds only the items with new random types; cleared-cell progress and the remaining time
	/// carry over.
	/// </summary>
	public void DoShuffle()
	{
		St.Log("DoShuffle");
		b_Shuffling = true;
		StartStage();
	}

	public static void StaticShuffle()
	{
		gm.DoShuffle();
	}

	public static void AfterCompleteStage()
	{
		// The index past the last stage ends the run by loading the "end" scene instead of
		// building another stage.
		if(gm.curLevel == GameStage.stages.Length)
		{
			Application.LoadLevel("end");
		}
		else
		{
			gm.OnInterstitialClosed();
		}
	}

	void OnInterstitialClosed()
	{
		NewLevel();
	}

	void NewLevel()
	{
		StartCoroutine(MakeStage());
	}

	public void CompleteStage()
	{
		curLevel++;
		// The cast applies to playTime alone, and the level is already incremented: 45.7 seconds
		// left when leaving the third stage (curLevel 2 becomes 3) gives 45 * 10 * 3 = 1350.
		int upScore = (int)playTime * 10 * curLevel;
		totalScore += upScore;
		CompleteStageBH.Show(upScore);		
	}
	
	public void FailStage()
	{
		Log("FailStage");
		FailStageBH.Show();
		this.enabled = false;
	}

	/// <summary>
	/// Runs when no move remains. Input stays blocked because Update returns early while
	/// b_TimePaused is set, until MakeStage rebuilds the board.
	/// </summary>
	public void DoNMM()
	{
		canClick = false;
		b_TimePaused = true;
		NMMBH.Show();
	}

	/// <summary>
	/// Hides every item tagged "item" and disables its collider so the board can't be seen or
	/// clicked, then stops scaled time; ResumeStage undoes both.
	/// </summary>
	public void PauseStage()
	{
		GameObject[] gos = GameObject.FindGameObjectsWithTag("item");
		foreach(GameObject go in gos)
		{
			go.renderer.enabled = false;
			go.collider.enabled = false;
		}
		Time.timeScale = 0;
	}

	public void ResumeStage()
	{
		GameObject[] gos = GameObject.FindGameObjectsWithTag("item");
		foreach(GameObject go in gos)
		{
			go.renderer.enabled = true;
			go.collider.enabled = true;
		}
		Time.timeScale = 1;
	}

	/// <summary>
	/// Rebuilds the board for curLevel over several frames: it clears the old board, reads the
	/// layout, and fills it so that no run of three exists at the start. Clicks stay blocked until
	/// the last frame.
	/// </summary>
	IEnumerator MakeStage()
	{
		canClick = false;

		// destroy old
		foreach(Transform tr in itemTRs)
		{
			if(tr!=null)
			{
				Destroy(tr.gameObject);
			}
		}
		itemTRs.Clear();
		deleteItems.Clear();
		removeItems.Clear();
		itemTable = null;
		levelState = null;
		lvlW=0;
		lvlH=0;
		if(!b_Shuffling)
		{
			GameObject[] cells = GameObject.FindGameObjectsWithTag("cell");
			foreach(GameObject cell in cells)
			{
				Destroy(cell);
			}
			milkBottle.material.SetFloat("_Cutoff", 1);
			txtMilk.enabled = false;
			cellState = null;
		}
		// Waiting one frame lets the Destroy calls above take effect before new objects with the
		// same names and tags appear.
		yield return null;

		// get stage information
		txtLevel.text = "" + questOrder[curLevel].lv;
		if(!b_Shuffling)
		{
			playTime = questOrder[curLevel].lifeTime;
		}
		int rnd = 0;
		string[] lvlStates = GameStage.stages[curLevel];
		// Each layout string is one y row and its character i is column x: '.' is an empty cell
		// and '*' an item, while any other character keeps the defaults 0 and null.
		lvlH = lvlStates.Length;
		lvlW = lvlStates[0].Length;
		levelState = new int[lvlW][];
		itemTable = new Transform[lvlW][];
		if(!b_Shuffling)
		{
			cellState = new int[lvlW][];
		}
		for(int i=0; i<lvlW; i++)
		{
			levelState[i] = new int[lvlH];
			itemTable[i] = new Transform[lvlH];
			if(!b_Shuffling)
			{
				cellState[i] = new int[lvlH];
			}
		}

		// make table & items & cells
		float px = -lvlW/2;
		float pz = lvlH/2;

		// make items table
		for(int j=0; j<lvlH; j++)
		{
			string ch = lvlStates[j];
			for(int i=0; i<lvlW; i++)
			{
				// empty place
				if(ch[i]=='.')
				{
					levelState[i][j] = 0;
					itemTable[i][j] = null;
					if(!b_Shuffling)
					{
						cellState[i][j] = 0;
					}
				}
				// item
				else if(ch[i]=='*')
				{
					// Random.Range with ints excludes the upper bound, so types run from 1 to
					// itemCnt.
					rnd = Random.Range(1, questOrder[curLevel].itemCnt+1);
					levelState[i][j] = rnd;

					// Rerolls while the new item completes a run of three. Cells later in the fill
					// order still hold 0, so only already placed neighbours at smaller x or y can
					// match. Each reroll waits one frame.
					while(CheckMatch(i,j))
					{
						rnd = Random.Range(1, questOrder[curLevel].itemCnt+1);
						levelState[i][j] = rnd;						
						yield return null;
					}
					levelState[i][j] = rnd;
					if(!b_Shuffling)
					{
						cellState[i][j] = rnd;
					}

					GameObject go = Instantiate(itemPrefab, new Vector3(px+i, 0, pz-j), Quaternion.identity) as GameObject;
					go.name = "item_" + i + "_" + j;
					go.renderer.material.mainTexture = Resources.Load("choco_" + levelState[i][j]) as Texture2D;
					itemTRs.Add(go.transform);
					itemTable[i][j] = go.transform;

					if(!b_Shuffling)
					{
						go = Instantiate(cellPrefab, new Vector3(px+i, -1, pz-j), Quaternion.identity) as GameObject;
						go.name = "cell_" + i + "_" + j;
					}
				}				
			}
		}

		b_Shuffling = false;
		yield return null;
		canClick = true;
		b_TimePaused = false;
	}

	/// <summary>
	/// Each frame moves both items part of the way toward the other's start point. After delay
	/// seconds it snaps them exactly and swaps their slots and names through SwipState.
	/// </summary>
	IEnumerator SwipeItem(Transform itemA, Transform itemB, float delay = 0.2f)
	{
		canClick = false;
		float t = 0;
		Vector3 posA = itemA.position;
		Vector3 posB = itemB.position;
		while(t < delay)
		{
			itemA.position = Vector3.Lerp(itemA.position, posB, Time.deltaTime*10);
			itemB.position = Vector3.Lerp(itemB.position, posA, Time.deltaTime*10);
			t+=Time.deltaTime;
			yield return Time.deltaTime;
		}
		itemA.position = posB;
		itemB.position = posA;
		SwipState(itemA, itemB);
		yield return null;
		
		canClick = true;
	}	

	/// <summary>
	/// Runs one move: the swap, undone if it makes no match, then the clear-and-refill cascade,
	/// cleanup and the end-of-move checks. A slide calls it for the cascade and cleanup alone.
	/// </summary>
	IEnumerator Checking()
	{
		canClick = false;

		if(hitA != null && hitB != null)
		{
			// The swap is awaited so that isExistMatch sees the swapped state.
			yield return StartCoroutine(SwipeItem(hitA, hitB, 0.2f));
			if(!isExistMatch())
			{
				StartCoroutine(SwipeItem(hitA, hitB, 0.2f));
			}
		}
		
		// isExistMatch both tests for runs and refills deleteItems, which the loop body consumes;
		// the loop repeats because refilled items can form new runs.
		while(isExistMatch() && isCompleteTable())
		{
			AudioStore.Play("bite", 1.0f);

			// change cell image or destroy item
			foreach(Transform tr in deleteItems)
			{
				int Ax = int.Parse(tr.name.Split('_')[1]);
				int Ay = int.Parse(tr.name.Split('_')[2]);
				// Setting -1 makes isCompleteTable false, so Replacing has gaps to fill. The item
				// is only hidden and retagged here, and is destroyed after the cascade, 0.5
				// seconds later.
				levelState[Ax][Ay] = -1;
				// Clearing the cell under a removed item is the progress counted by
				// isCompletedAll.
				if(cellState[Ax][Ay]!=0)
				{
					GameObject.Find("cell_" + Ax + "_" + Ay).renderer.material.mainTexture 
						= Resources.Load("back_1") as Texture2D;
					cellState[Ax][Ay] = 0;
				}
				Instantiate(scorePrefab, tr.position, Quaternion.Euler(90, 0, 0));
				tr.renderer.enabled = false;
				tr.tag = "removed";
			}
			deleteItems.Clear();
			
			yield return StartCoroutine(Replacing());
			while(bRep)
			{
				yield return null;
			}

			FixPosition();
		}

		// clear check
		hitA = null;
		hitB = null;
		yield return new WaitForSeconds(0.5f);
		GameObject[] removedObjs = GameObject.FindGameObjectsWithTag("removed");
		foreach(GameObject go in removedObjs)
		{
			Destroy(go);
		}

		HideHints();
		// On the settled board, no possible move pauses through DoNMM, and all cells cleared
		// completes the stage.
		if(!isExistHint())
		{
			DoNMM();
		}
		if(isCompletedAll())
		{
			St.Log("Stage Clear");
			CompleteStage();
		}
		lastSwapTime = Time.time;
		canClick = true;
	}

	/// <summary>
	/// Completes the current stage unless curLevel is already the last index; dir has no effect.
	/// </summary>
	public void GoLevel(bool dir)
	{
		if(curLevel >= GameStage.stages.Length-1)
			return;
		St.Log("GoLevel");
		CompleteStage();
	}

	/// <summary>
	/// Sets tex on the second material of the items in the first hint group only, since the loop
	/// ends after its first pass.
	/// </summary>
	public void CoverHits(Texture2D tex)
	{
		for(int i=0; i<questHints.Count; i++)
		{
			St.Log("each hints: " + questHints[i].Count);
			foreach(Transform tr in questHints[i])
			{
				if(tr == null)
				{
					continue;
				}
				tr.renderer.materials[1].mainTexture = tex;
			}
			break;
		}
	}

	/// <summary>
	/// questHints must be non-empty, because Random.Range(0, 0) returns 0 and indexing an empty
	/// list throws.
	/// </summary>
	public void ShowHint()
	{
		int rnd = Random.Range(0, questHints.Count);
		foreach(Transform tr in questHints[rnd])
		{
			if(tr == null)
			{
				continue;
			}
			tr.animation.Play("hint_blink");
		}
	}

	public void HideHints()
	{
		for(int i=0; i<questHints.Count; i++)
		{
			foreach(Transform tr in questHints[i])
			{
				if(tr == null)
				{
					continue;
				}
				tr.animation.Stop();
				tr.renderer.material.SetColor("_Color", Color.white);
			}
		}
	}

	/// <summary>
	/// Each pass moves every item above a gap down one slot and spawns a new item over the top
	/// mover, waits 0.3 seconds, and repeats until no -1 remains.
	/// </summary>
	IEnumerator Replacing()
	{
		bRep = true;
		int i = 0;
		int j = 0;
		bool gapFound = false;
		while(!isCompleteTable())
		{
			moveItems.Clear();
			for(i=0; i<lvlW; i++)
			{
				gapFound = false;
				// Scans each column from the bottom (largest y). Items above the lowest gap, up to
				// the first cell outside the layout, fall. The list is filled bottom first, so
				// each item's old slot is overwritten by the item above it.
				for(j=lvlH-1; j>=0; j--)
				{
					if(levelState[i][j] == -1 && !gapFound)
					{
						gapFound = true;
					}
					else if(gapFound)
					{
						if(levelState[i][j] == 0)
							break;
						if(!moveItems.Contains(itemTable[i][j]))
						{
							moveItems.Add(itemTable[i][j]);
						}
					}
				}
			}

			foreach(Transform moveTR in moveItems)
			{
				if(moveTR == null)
				{
					continue;
				}

				int r = GetRow(moveTR.name);
				int c = GetCol(moveTR.name);

				// An item already on the last y has nowhere to fall.
				if(c >= lvlH-1)
				{
					continue;
				}

				// Falling means y+1, which is one unit lower in z.
				Vector3 newPos = new Vector3(moveTR.position.x, moveTR.position.y, moveTR.position.z - 1);
				moveTR.name = "item_" + r + "_" + (c+1);
				levelState[r][c+1] = levelState[r][c];
				itemTable[r][c+1] = itemTable[r][c];
				StartCoroutine(MoveToPos(moveTR, newPos, 0.2f));
				
				// The top mover, at y 0 or under a cell outside the layout, leaves a slot that
				// nothing above can fill, so a new random item spawns one unit higher and slides
				// into it.
				if(c == 0 || levelState[r][c-1] == 0)
				{
					int rnd = Random.Range(1, questOrder[curLevel].itemCnt+1);

					GameObject go = Instantiate(itemPrefab, 
					                            new Vector3(moveTR.position.x, moveTR.position.y, moveTR.position.z + 1), 
					                            Quaternion.identity) as GameObject;
					go.name = "item_" + r + "_" + c;
					go.renderer.material.mainTexture = Resources.Load("choco_" + rnd) as Texture2D;
					newPos = moveTR.position;
					itemTRs.Add(go.transform);
					
					levelState[r][c] = rnd;
					itemTable[r][c] = go.transform;
					StartCoroutine(MoveToPos(go.transform, newPos, 0.2f));
				}
			}

			// most bottom new create item
			if(moveItems.Count == 0)
			{
				for(int x=0; x<lvlW; x++)
				{
					for(int y=0; y<lvlH; y++)
					{
						if(levelState[x][y] == -1)
						{
							int rnd = Random.Range(1, questOrder[curLevel].itemCnt+1);
							
							GameObject go = Instantiate(itemPrefab, 
							                            new Vector3(-lvlW/2+x, 0, lvlH/2-y+1), 
							                            Quaternion.identity) as GameObject;
							go.name = "item_" + x + "_" + y;
							go.renderer.material.mainTexture = Resources.Load("choco_" + rnd) as Texture2D;
							Vector3 newPos = new Vector3(-lvlW/2+x, 0, lvlH/2-y);
							
							levelState[x][y] = rnd;
							itemTRs.Add(go.transform);
							itemTable[x][y] = go.transform;
							StartCoroutine(MoveToPos(go.transform, newPos, 0.2f));
						}
					}
				}
			}
			yield return new WaitForSeconds(0.3f);
		}
		yield return null;
		bRep = false;
	}

	/// <summary>
	/// Eases tr toward pos for delay seconds and snaps it there, then FixPosition re-snaps and
	/// renames every item from the tables.
	/// </summary>
	IEnumerator MoveToPos(Transform tr, Vector3 pos, float delay = 0.2f)
	{
		float t = 0;
		while(t < delay)
		{
			tr.position = Vector3.Lerp(tr.position, pos, Time.deltaTime*5);
			t += Time.deltaTime;
			yield return null;
		}
		tr.position = pos;
		FixPosition();
	}
	
	/// <summary>
	/// Puts every item with type 1 or more at its grid position and renames it after its slot,
	/// which keeps names usable by GetRow, GetCol and CanSwipe. A typed slot with no transform
	/// pauses the editor through Debug.Break and is skipped.
	/// </summary>
	public void FixPosition()
	{
		for(int i=0; i<lvlW; i++)
		{
			for(int j=0; j<lvlH; j++)
			{
				if(levelState[i][j] < 1)
				{
					continue;
				}
				if(itemTable[i][j] == null)
				{
					Debug.Break();
					continue;
				}
				itemTable[i][j].position = new Vector3(-lvlW/2+i, 0, lvlH/2-j);
				itemTable[i][j].name = "item_" + i + "_" + j;
			}
		}
	}

	/// <summary>
	/// Accepts only orthogonal neighbours: (2,3) and (3,3) differ by 1 in sum and pass; the
	/// diagonal (2,3) and (3,4) differ by 2, and (2,4) and (3,3) by 0, so both fail.
	/// </summary>
	public bool CanSwipe(Transform itemA, Transform itemB)
	{
		int Ax = int.Parse(itemA.name.Split('_')[1]);
		int Ay = int.Parse(itemA.name.Split('_')[2]);
		int Bx = int.Parse(itemB.name.Split('_')[1]);
		int By = int.Parse(itemB.name.Split('_')[2]);

		if(Mathf.Abs(Ax+Ay-Bx-By) == 1 && Mathf.Abs(Ax-Bx) <= 1 && Mathf.Abs(Ay-By) <= 1)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Swaps the two slots' types, transforms and names; the caller must already have exchanged
	/// their positions.
	/// </summary>
	public void SwipState(Transform itemA, Transform itemB)
	{
		int Ax = int.Parse(itemA.name.Split('_')[1]);
		int Ay = int.Parse(itemA.name.Split('_')[2]);
		int Bx = int.Parse(itemB.name.Split('_')[1]);
		int By = int.Parse(itemB.name.Split('_')[2]);
		
		int tmpType = levelState[Ax][Ay];
		string tmpName = itemA.name;
		levelState[Ax][Ay] = levelState[Bx][By];
		levelState[Bx][By] = tmpType;
		itemA.name = itemB.name;
		itemB.name = tmpName;
		itemTable[Ax][Ay] = itemB;
		itemTable[Bx][By] = itemA;
	}
	
	/// <summary>
	/// Returns the first number of an "item_x_y" name (the x index), and GetCol the second; any
	/// other name form makes the split index or int.Parse fail.
	/// </summary>
	public int GetRow(string itemName)
	{
		return int.Parse(itemName.Split('_')[1]);
	}
	
	public int GetCol(string itemName)
	{
		return int.Parse(itemName.Split('_')[2]);
	}

	/// <summary>
	/// Linear search of itemTable for the transform, returning -1 when it is not on the board.
	/// </summary>
	public int GetRow(Transform item)
	{
		for(int i=0; i<lvlW; i++)
		{
			for(int j=0; j<lvlH; j++)
			{
				if(itemTable[i][j] == null)
				{
					continue;
				}
				if(itemTable[i][j] == item)
				{
					return i;
				}
			}
		}
		return -1;
	}

	public int GetCol(Transform item)
	{
		for(int i=0; i<lvlW; i++)
		{
			for(int j=0; j<lvlH; j++)
			{
				if(itemTable[i][j] == null)
				{
					continue;
				}
				if(itemTable[i][j] == item)
				{
					return j;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// row is the first (x) index and col the second (y). A direction only collects its run once
	/// the two nearest cells that way match, so a run is found from its end cells. With equal types
	/// at x 2, 3 and 4, cell 2 collects 3 and 4 through row+1, cell 4 collects 3 and 2 through
	/// row-1, and cell 3 finds nothing.
	/// </summary>
	public bool CheckMatch(int row, int col)
	{
		if(levelState[row][col] == 0)
			return false;

		removeItems.Clear();
		removeItems.Add(itemTable[row][col]);

		// left
		if(col >= 2 
		   && levelState[row][col] == levelState[row][col-1]
		   && levelState[row][col] == levelState[row][col-2])
		{
			for(int i=col-1; i>=0; i--)
			{
				if(levelState[row][col] == levelState[row][i])
				{
					removeItems.Add(itemTable[row][i]);
				}
				else
				{
					break;
				}
			}
		}

		// up
		if(row >= 2
		   && levelState[row][col] == levelState[row-1][col]
		   && levelState[row][col] == levelState[row-2][col])
		{
			for(int i=row-1; i>=0; i--)
			{
				if(levelState[row][col] == levelState[i][col])
				{
					removeItems.Add(itemTable[i][col]);
				}
				else
				{
					break;
				}
			}
		}

		// down
		if(lvlW - row >= 3
		   && levelState[row][col] == levelState[row+1][col]
		   && levelState[row][col] == levelState[row+2][col])
		{
			for(int i=row+1; i<lvlW; i++)
			{
				if(levelState[row][col] == levelState[i][col])
				{
					removeItems.Add(itemTable[i][col]);
				}
				else
				{
					break;
				}
			}
		}

		// right
		if(lvlH - col >= 3
		   && levelState[row][col] == levelState[row][col+1]
		   && levelState[row][col] == levelState[row][col+2])
		{
			for(int i=col+1; i<lvlH; i++)
			{
				if(levelState[row][col] == levelState[row][i])
				{
					removeItems.Add(itemTable[row][i]);
				}
				else
				{
					break;
				}
			}
		}

		// removeItems always holds the cell itself, so more than one entry means a run was found.
		if(removeItems.Count > 1)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Looks for single swaps that would form a run. For an equal pair it tests the cell just
	/// beyond either end, and for equal items two apart the cell between them. GetHintFrom counts
	/// the tested cell and its same-type neighbours, so the thresholds 2 and 3 skip the pair
	/// members already counted and need one more movable match.
	/// </summary>
	public bool isExistHint()
	{
		PrintStatus();
		questHints.Clear();
		for(int i=0; i<lvlW; i++)
		{
			for(int j=0; j<lvlH; j++)
			{
				if(levelState[i][j] == 0)
					continue;

				// right 2
				if(i<(lvlW-1)&& (levelState[i][j] == levelState[i+1][j]))
				{
					if(i > 0)
					{
						if(GetHintFrom(i-1, j, levelState[i][j]).Count > 2)
						{
							List<Transform> trs = new List<Transform>();
							MixListItems(trs, GetHintFrom(i-1, j, levelState[i][j]));
							trs.Remove(itemTable[i][j]);
							questHints.Add(trs);
						}
					}
					if(i+1 < lvlW-1)
					{
						if(GetHintFrom(i+2, j, levelState[i][j]).Count > 2)
						{
							List<Transform> trs = new List<Transform>();
							MixListItems(trs, GetHintFrom(i+2, j, levelState[i][j]));
							trs.Remove(itemTable[i+1][j]);
							questHints.Add(trs);
						}
					}
				}

				// uppper 2
				if(j<(lvlH-1) && (levelState[i][j] == levelState[i][j+1]))
				{
					if(j > 0)
					{
						if(GetHintFrom(i, j-1, levelState[i][j]).Count > 2)
						{
							List<Transform> trs = new List<Transform>();
							MixListItems(trs, GetHintFrom(i, j-1, levelState[i][j]));
							trs.Remove(itemTable[i][j]);
							questHints.Add(trs);
						}
					}
					if(j+1 < lvlH-1)
					{
						if(GetHintFrom(i, j+2, levelState[i][j]).Count > 2)
						{
							List<Transform> trs = new List<Transform>();
							MixListItems(trs, GetHintFrom(i, j+2, levelState[i][j]));
							trs.Remove(itemTable[i][j+1]);
							questHints.Add(trs);
						}
					}
				}

				// right 3
				if(i+2<lvlW && (levelState[i][j] == levelState[i+2][j]))
				{
					if(GetHintFrom(i+1, j, levelState[i][j]).Count > 3)
					{
						List<Transform> trs = new List<Transform>();
						MixListItems(trs, GetHintFrom(i+1, j, levelState[i][j]));
						trs.Remove(itemTable[i][j]);
						trs.Remove(itemTable[i+2][j]);
						questHints.Add(trs);
					}
				}

				// upper 3
				if(j+2<lvlH && (levelState[i][j] == levelState[i][j+2]))
				{
					if(GetHintFrom(i, j+1, levelState[i][j]).Count > 3)
					{
						List<Transform> trs = new List<Transform>();
						MixListItems(trs, GetHintFrom(i, j+1, levelState[i][j]));
						trs.Remove(itemTable[i][j]);
						trs.Remove(itemTable[i][j+2]);
						questHints.Add(trs);
					}
				}
			}
		}

		if(questHints.Count > 0)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns the cell at (r, c) whatever its type, followed by each of its four neighbours whose
	/// type equals state; returns an empty list when the cell is outside the layout.
	/// </summary>
	public List<Transform> GetHintFrom(int r, int c, int state)
	{
		List<Transform> trs = new List<Transform>();
		if(levelState[r][c] == 0)
			return trs;

		// this
		trs.Add(itemTable[r][c]);
		// left
		if(r > 0)
		{
			if(levelState[r-1][c] == state)
			{
				trs.Add(itemTable[r-1][c]);
			}
		}
		// right
		if(r < lvlW - 1)
		{
			if(levelState[r+1][c] == state)
			{
				trs.Add(itemTable[r+1][c]);
			}
		}
		// up
		if(c > 0)
		{
			if(levelState[r][c-1] == state)
			{
				trs.Add(itemTable[r][c-1]);
			}
		}
		// down
		if(c < lvlH - 1)
		{
			if(levelState[r][c+1] == state)
			{
				trs.Add(itemTable[r][c+1]);
			}
		}
		return trs;
	}

	/// <summary>
	/// Clears deleteItems and refills it from every cell's CheckMatch, so a true result also leaves
	/// the items to clear in deleteItems.
	/// </summary>
	public bool isExistMatch()
	{
		deleteItems.Clear();
		for(int i=0; i<lvlW; i++)
		{
			for(int j=0; j<lvlH; j++)
			{
				if(CheckMatch(i, j))
				{
					AddDelItems();
				}
			}
		}
		
		if(deleteItems.Count > 0)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// True once no cellState entry still marks an uncleared cell.
	/// </summary>
	public bool isCompletedAll()
	{
		for(int i=0; i<lvlW; i++)
		{
			for(int j=0; j<lvlH; j++)
			{
				if(cellState[i][j] != 0)
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Merges removeItems into deleteItems, skipping items already there, since runs found from
	/// both ends share items.
	/// </summary>
	public void AddDelItems()
	{
		foreach(Transform tr in removeItems)
		{
			if(deleteItems.Contains(tr))
			{
				continue;
			}
			deleteItems.Add(tr);
		}
	}

	public void MixListItems(List<Transform> listA, List<Transform> listB)
	{
		foreach(Transform tr in listB)
		{
			if(listA.Contains(tr))
			{
				continue;
			}
			listA.Add(tr);
		}
	}

	/// <summary>
	/// False while any slot is still a -1 gap.
	/// </summary>
	public bool isCompleteTable()
	{
		for(int i=0; i<lvlW; i++)
		{
			for(int j=0; j<lvlH; j++)
			{
				if(levelState[i][j] == -1)
				{
					return false;
				}
			}
		}
		return true;
	}
	
	public Transform GetItem(int row, int col)
	{
		return itemTable[row][col];
	}
	
	/// <summary>
	/// Treats index as x * lvlH + y: with lvlH 8, index 19 gives (2, 3).
	/// </summary>
	public Transform GetItem(int index)
	{
		int row = index / lvlH;
		int col = index % lvlH;
		return GetItem(row, col);
	}

	/// <summary>
	/// Dragging more than 40 pixels right or left moves the row's tiles one place that way. The
	/// tiles wrap around the row. Releasing the mouse ends
	/// the slide and runs the cascade.
	/// </summary>
	IEnumerator SlidingRow(int selCol)
	{
		Vector3 lastPos = Input.mousePosition;
		int moves = 0;
		int dir = 0;
		int tmpMod = 0;

		List<Transform> slideItems = new List<Transform>();
		List<Vector3> slidePoses = new List<Vector3>();
		List<int> slideState = new List<int>();
		// This first pass only starts the slide animation; null slots are left out, so the line
		// wraps over holes and the holes keep their places.
		for(int i=0; i<lvlW; i++)
		{
			if(itemTable[i][selCol]==null)
			{
				continue;
			}
			itemTable[i][selCol].animation.Play("slide_row");
			slideItems.Add(itemTable[i][selCol]);
		}
		yield return null;

		while(true)
		{
			// lastPos only moves after a step, so each further step needs another 40 pixels of
			// drag from where the last one happened.
			if(Input.mousePosition.x - lastPos.x > 40)
				dir = 1;
			else if(Input.mousePosition.x - lastPos.x < -40)
				dir = -1;
			else
				dir = 0;

			if(Mathf.Abs(moves)<5 && dir!=0)
			{
				AudioStore.Play("rowdrag", 1.0f);
				slideItems.Clear();
				slidePoses.Clear();
				slideState.Clear();
				// The line is re-read from itemTable on each step, because the previous step
				// reordered it.
				for(int i=0; i<lvlW; i++)
				{
					if(itemTable[i][selCol]==null)
					{
						continue;
					}
					slideItems.Add(itemTable[i][selCol]);
					slidePoses.Add(itemTable[i][selCol].position);
					slideState.Add(levelState[i][selCol]);
				}
				for(int i=0; i<slideItems.Count; i++)
				{
					// C# % keeps the sign of the left operand, hence the fix-up. For example, with
					// 6 tiles, i 0 and dir -1 give -1, corrected to 5. With i 5 and dir 1 the
					// result is 6 % 6 = 0.
					tmpMod = (i+dir) % slideItems.Count;
					if(tmpMod < 0)
					{
						tmpMod += slideItems.Count;
					}
					slideItems[i].position = slidePoses[tmpMod];

					// Names are not updated inside this loop, so slideItems[tmpMod] still names
					// the slot it held before the step, which is where item i goes. FixPosition
					// renames everything afterwards, and renaming inside the loop would send later
					// items to the wrong slots.
					int r = GetRow(slideItems[tmpMod].name);
					int c = GetCol(slideItems[tmpMod].name);
					levelState[r][c] = slideState[i];
					itemTable[r][c] = slideItems[i];
				}
				lastPos = Input.mousePosition;
			}

			moves += dir;
			// moves holds the net step count, kept within -2 to 2.
			moves = Mathf.Clamp(moves, -2, 2);
			FixPosition();

			if(Input.GetMouseButtonUp(0))
			{
				break;
			}
			yield return null;
		}
		foreach(Transform tr in slideItems)
		{
			tr.animation.Stop();
			tr.localScale = Vector3.one;
		}

		// Slide mode ends before Checking starts, so Update returns to swap picks while the
		// slide's matches cascade.
		canMoveRow = false;
		StartCoroutine(Checking());
		// hide milk bottle
		milkBottle.material.SetFloat("_Cutoff", 1);
		txtMilk.enabled = false;
	}

	/// <summary>
	/// Blocks clicks for a single frame.
	/// </summary>
	IEnumerator CreateNewProb()
	{
		canClick = false;
		yield return null;
		canClick = true;
	}

	/// <summary>
	/// Each call lowers the bottle's _Cutoff by 0.01 while it is above 0.1. From the 1 set by
	/// MakeStage that takes about 90 calls, after which each further call shows the milk area until
	/// the cutoff is reset.
	/// </summary>
	public void ShowUpScore(int upScore)
	{
		totalScore += upScore;
		txtScore.text = "" + totalScore;
		float cutoff = milkBottle.material.GetFloat("_Cutoff");
		if(cutoff > 0.1f)
		{
			milkBottle.material.SetFloat("_Cutoff", cutoff-0.01f);
		}
		else
		{
			ShowMilkBottle();
		}
		AudioStore.Play("burst", 1.0f);
	}

	public void ShowMilkBottle()
	{
		MilkAreaBH.Show();
	}

	/// <summary>
	/// Builds a text grid of levelState with one line per y and one digit group per x.
	/// </summary>
	public void PrintStatus()
	{
		string s = string.Empty;
		for(int j=0; j<lvlH; j++)
		{
			for(int i=0; i<lvlW; i++)
			{
				s += levelState[i][j];
			}
			s+="\n";
		}
	}

}
