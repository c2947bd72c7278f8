/*
 * Builds a random 2D level by walking this object across a grid one step per coroutine tick,
 * stamping square patches of floor and dropping decorations, enemies, traps and extra floor
 * walkers as it goes. Update compares the floor count with the starting budget to drive the
 * loading text, and keeps the game locked until it reaches 100%. When the walk ends, finish
 * surrounds the floor with a ring of walls and an outer ring of borders, unlocks play and wakes
 * the enemies. Update then places a hidden portal and reveals it with a camera pan once the
 * enemies parent has no children. The shared position lists let each spawner keep things of its
 * kind off a taken cell.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class LevelGenerator : MonoBehaviour {

	/// <summary>
	/// Static, so one value is shared by every instance; here it is only read, to stop the
	/// post-generation zoom.
	/// </summary>
	public static bool finalPortal = false;

	[Header("Load Interface")]
	public RectTransform loadUI;
	public Text txtLoad;
	public Camera mainCamera;

	[Header("Audio")]
	public AudioSource normalMusic;
	public AudioSource actionMusic;
	public AudioSource finishAudio;

	[Space(5)]
	public GameObject[] tiles = new GameObject[4];
	[Range(0,1)] public float[] tileChance = new float[4];
	[Space(10), Header("Generate Level")]
	public GameObject newGenerator;
	/// <summary>
	/// generatorInScene is overwritten every frame by Update from the child count of
	/// newGeneratorsParent, so Inspector edits to it do not hold during generation.
	/// </summary>
	public int maxGeneratorPerScene;
	public int generatorInScene;
	[Range(0,1)] public float newGeneratorChance;
	[Space(5)]
	public GameObject wall;
	public GameObject wallBordes;
	[HideInInspector]
	public float fixedTileAmount;
	public int tileAmount;
	public float tileSize;

	[Space (5), Header("Brush Size")]
	[Range(0,8)] public int[] brushSizes;
	[Range(0,1)] public float[] brushChances;

	[Space (10), Header("Objects Generate")]
	public GameObject weaponBox;
	public GameObject yellowBox;
	public GameObject extra_life_box;
	[Range (0, 1)] public float extraLifeChance;
	/// <summary>
	/// Set to 2 after the first spawn so the "&lt; 1" tests never pass again, giving at most one
	/// extra life box per level (weaponBoxInScene works the same way).
	/// </summary>
	int qntExtraLifeInScene;
	int weaponBoxInScene;
	[Space (10)]
	public int maxYellowBoxInScene;
	[Range(0,1)] public float chaceYellowBox;

	public GameObject[] decoration;
	[Range(0,1)] public float[] decorationChances;
	[Range(0,1)] public float createDecorationChance;

	[Header("enemies")]
	public GameObject[] enemies;
	[Range(0,1)] public float[] enemiesChance;
	[Range(0,1)] public float spawnEnemiesChance;
	public int maxEnemiesInScene;
	public float minDistanceToSpawn;

	[Header("traps")]
	public GameObject[] traps;
	[Range(0,1)] public float[] trapsChance;
	public int maxTrapsInScene;

	[Space (10), Header("next level")]
	public string nextLevelName;
	public string shopLevelName;
	public GameObject portal;
	Transform createdPortal;

	[Header("Random Level - in arcade mode")]
	public bool randomLevel;
	public int minLevel;
	public int maxLevel;

	private bool endGenerate;
	private bool _showPortal = false;
	private bool portalInScene;

	[Space (10), Header("moviment")]
	[Range(0,1)] public float chanceUp;
	[Range(0,1)] public float chanceRight;
	[Range(0,1)] public float chanceDown;
	public float waitTime;
	/// <summary>
	/// Jump length in tiles, equal to brushIndex + 1; an index above 3 leaves the previous value in
	/// place.
	/// </summary>
	int movePerTile;

	/// <summary>
	/// chanceDir starts at 0 and is re-rolled only at the start of a step after modifyDir was set.
	/// So the first move always goes up, and the walker keeps its heading while it crosses floor
	/// that already exists.
	/// </summary>
	float chanceDir;
	bool modifyDir;

	/// <summary>
	/// Every spawner and the wall builder test these lists with Contains, so each check costs time
	/// linear in the list's length.
	/// </summary>
	[HideInInspector] public List<Vector3> createdTiles;
	[HideInInspector] public List<Vector3> createdEnemies;
	[HideInInspector] public List<Transform> createdEnemiesTransform;
	[HideInInspector] public List<Transform> createdWalls;
	[HideInInspector] public List<Vector3> createdWallsPos;
	[HideInInspector] public List<Transform> createdWallBorders;
	[HideInInspector] public List<Vector3> createdWallBordersPos;
	[HideInInspector] public List<Vector3> createdObjectsPos;
	[HideInInspector] public List<Vector3> createdTrapsPos;

	[HideInInspector] public GameObject tilesParent;
	[HideInInspector] public GameObject wallParent;
	[HideInInspector] public GameObject colliderParent;
	[HideInInspector] public GameObject enemiesParent;
	[HideInInspector] public GameObject objectsParent;
	[HideInInspector] public GameObject yellowBoxesParent;
	[HideInInspector] public GameObject trapsParent;
	GameObject newGeneratorsParent;

	public float progress;

	[Space (10)]
	public bool dontSpawnDoor;


	/// <summary>
	/// The enemies parent's child count later decides when the portal appears, and
	/// newGeneratorsParent's count caps extra walkers. When randomLevel is set, enemiesChance is
	/// resized to enemies.Length so the spawn loop can index it by enemy; Start fills it.
	/// </summary>
	void Awake()
	{
		tilesParent = new GameObject ("tiles");
		wallParent = new GameObject ("walls");
		colliderParent = new GameObject ("colliders");
		enemiesParent = new GameObject ("enemies");
		objectsParent = new GameObject ("objects");
		yellowBoxesParent = new GameObject ("box");
		newGeneratorsParent = new GameObject ("newGeneratorsParent");
		trapsParent = new GameObject ("traps");

		if (randomLevel)
		{
			enemiesChance = new float[enemies.Length];
		}
	}

	// Use this for initialization
	void Start ()
	{
		fixedTileAmount = tileAmount;
		loadUI.gameObject.SetActive (true);
		tileChance [0] = 1;
		mainCamera.orthographicSize = 2.5f;

		if (randomLevel)
		{
			// The integer Random.Range excludes its upper bound, so minLevel 1 and maxLevel 4 give
			// arcade_level_1 to arcade_level_3.
			int random = Random.Range (minLevel, maxLevel);
			nextLevelName = "arcade_level_" + random;
			shopLevelName = ("arcade_shop");

			for (int i = 0; i < enemiesChance.Length; i++)
			{
				enemiesChance[i] = Random.value;
			}
		}

		// Started last: its first step runs at once and reads the budget and chances set above.
		StartCoroutine (levelGenerator ()); //iniciando a geração do nivel
	}

	// Update is called once per frame
	void Update ()
	{
		if (!endGenerate)
		{
			// Percent of placed floor over the starting budget: 150 tiles of 200 shows 075%. It
			// can pass 100 when large brushes stamp many tiles in one step.
			progress = (createdTiles.Count / fixedTileAmount) * 100;
			txtLoad.text = "Generating... " + progress.ToString ("000") + "%";

			generatorInScene = newGeneratorsParent.transform.childCount;
		}

		// Until 100%, the lock, loading panel and zoom are reapplied every frame. The music,
		// camera and portal branch below runs only after both 100% and the end of wall building.
		if (progress < 100)
		{
			GameManager.instance.lockAll = true;
			loadUI.gameObject.SetActive (true);
			mainCamera.orthographicSize = 2.5f;
		}

		else if(endGenerate)
		{
			if (!_showPortal && !finalPortal)
							{
				mainCamera.orthographicSize = Mathf.Lerp (mainCamera.orthographicSize, 2.5f, 3 * Time.deltaTime);
			}

			if (!actionMusic.isPlaying && !_showPortal)	{
				normalMusic.Stop ();
				actionMusic.Play ();
				actionMusic.loop = true;
			}

			if (!portalInScene && !dontSpawnDoor)
			{
			// A portal goes on the first tile at least two tiles from the origin whose four
			// neighbours are all floor, so it does not sit against a wall; a level with no such tile
			// gets it on the last tile that far out. It is created hidden and only shown once every
			// enemy is gone.
			Vector3 lastTile = createdTiles.FindLast (tile => Vector2.Distance (Vector3.zero, tile) >= tileSize * 2);
			foreach (Vector3 item in createdTiles)
			{
				float distance = Vector2.Distance (new Vector3 (0, 0, 0), item);

				if (distance >= tileSize * 2)
				{
					Vector3 bottomTile = new Vector3 (item.x, item.y - tileSize);
					Vector3 leftTile = new Vector3 (item.x - tileSize, item.y);
					Vector3 rightTile = new Vector3 (item.x + tileSize, item.y);
					Vector3 topTile = new Vector3 (item.x, item.y + tileSize);

					// Because && binds tighter than ||, item == lastTile alone is enough to place
					// the portal on the fallback tile.
					if (createdTiles.Contains (item) && createdTiles.Contains (bottomTile) && createdTiles.Contains (leftTile) && createdTiles.Contains (rightTile) && createdTiles.Contains (topTile) || item == lastTile)
					{
						GameObject newPortal = Instantiate (portal, item, transform.rotation);
						createdPortal = newPortal.transform;
						createdPortal.GetComponentInChildren<portalFinalLevel> ().shopLevelName = shopLevelName;
						createdPortal.gameObject.SetActive (false);

						// The next level name is saved under a PlayerPrefs key.
						PlayerPrefs.SetString ("nextLevelName_arcade", nextLevelName);

						portalInScene = true;
						Debug.Log ("create portal");
						break;
					}
				}			
			} //fim do foreach
			} //fim do if
		} //fim do else 

		// Once generation is 85% done, a single weapon box is dropped wherever the walker stands
		// in that frame.
		if (progress >= 85)
		{
			if (weaponBox && weaponBoxInScene < 1)
			{
				Instantiate (weaponBox, transform.position, transform.rotation);
				weaponBoxInScene = 2;
			}			
		}

		// childCount also counts inactive children, so the portal waits until every enemy object
		// has left the parent, not just been disabled.
		if (endGenerate && enemiesParent.transform.childCount <=0 && !_showPortal && !dontSpawnDoor)
		{
			createdPortal.gameObject.SetActive (true);
			StartCoroutine (showPortal ());
			_showPortal = true;
		}		

	} //fim do update

	/// <summary>
	/// One walker step per pass. At the current position it rolls the brush, decoration, enemy,
	/// trap and new-walker chances, then stamps floor and moves. It then waits waitTime, which lets
	/// Update refresh progress and the walker count.
	/// </summary>
	IEnumerator levelGenerator()
	{
		for (int i = 0; i < tileAmount; i++)
		{
			float chanceMov = Random.value;

			float _tileChance = Random.value;

			if (modifyDir)
			{
				chanceDir = Random.value;
				modifyDir = false;
			}

			// Weighted pick: the smallest entry at or above the roll wins. With brushChances {1,
			// 0.5, 0.2} and a roll of 0.3, 0.5 is kept and index 1 is used. If no entry reaches
			// the roll the value stays 1; on ties the last matching index wins, and with no match
			// index 0 stays.
			float bChance = Random.value;
			float max_bChance = 1;
			int brushIndex = 0;
			foreach (float item in brushChances)
			{
				if (item <= max_bChance && item >= bChance)
				{
					max_bChance = item; 
				}
			}
			for (int i2 = 0; i2 < brushChances.Length; i2++)
			{
				if (brushChances[i2] == max_bChance)
				{
					brushIndex = i2;
				}
			}

			float boxChance = Random.value;

			float objectsChance = Random.value;
			float spawnObjectChance = Random.value;

			float maxObjChance = 1;
			foreach (float item in decorationChances)
			{
				if (item <= maxObjChance && item >= objectsChance)
				{
					maxObjChance = item;
				}
			}

			// Every index whose chance equals the pick is tried, but SpawnObjects refuses an
			// occupied position, so at most one decoration lands per step.
			for (int i2 = 0; i2 < decorationChances.Length; i2++)
			{
				if (decorationChances[i2] == maxObjChance)
				{
					SpawnObjects (spawnObjectChance, i2);
				}
			}

			float maxChanceValue = 1;
			float enemiesSpawnChance = Random.value;
			foreach (float item in enemiesChance)
			{
				if (item <= maxChanceValue && item >= enemiesSpawnChance)
				{
					maxChanceValue = item;
				}
			}
			// Loops over enemies but reads enemiesChance by the same index, so enemiesChance must
			// be at least as long as enemies. Decorations are tried first in each step, and an
			// enemy is not placed where one landed.
			for (int i2 = 0; i2 < enemies.Length; i2++)
			{
				if (enemiesChance[i2] == maxChanceValue)
				{
					SpawnEnemy (i2);
				}
			}

			float trapMaxChanceValue = 1;
			float trapSpawnChance = Random.value;
			foreach (float item in trapsChance)
			{
				if (item <= trapMaxChanceValue && item >= trapSpawnChance)
				{
					trapMaxChanceValue = item;
				}
			}
			for (int i2 = 0; i2 < traps.Length; i2++)
			{
				if (trapsChance [i2] == trapMaxChanceValue)
				{					
					spawnTraps (i2);
				}
			}

			// The walker count used here is the one Update last read.
			if (generatorInScene < maxGeneratorPerScene)
			{
				float generatorChance = Random.value;
				if (generatorChance <= newGeneratorChance)
				{
					CreateNewFloorGenerator ();
				}
			}

			// Always stamps tiles[0]; the third argument is overwritten inside CreateTile.
			CreateTile (0, brushIndex, 0);
			CallMoveGenerator (chanceDir, brushIndex);

			yield return new WaitForSeconds (waitTime);

			// Stops early once Update reports 100%. Setting i to tileAmount both makes the finish
			// check below true and ends the loop after the increment.
			if (progress >= 100)
			{
				i = tileAmount;
			}

			// finish runs on the last planned step or right after the early stop; with a
			// tileAmount of 0 the loop never runs and finish is never called.
			if (i >= tileAmount-1)
			{
				finish ();
			}
		}	

		yield return 0;
	}

	void CallMoveGenerator(float chance, int brushIndex)
	{

		if (chance <= chanceUp)
		{
			moveGenerator (0, brushIndex);
		}

		else if (chance <= chanceRight)
		{
			moveGenerator (1, brushIndex);
		} 

		else if (chance <= chanceDown)
		{
			moveGenerator (2, brushIndex);
		} 

		else
		{
			moveGenerator (3, brushIndex);
		}
	}

	/// <summary>
	/// If the cell movePerTile tiles away is already floor, the walker jumps straight there;
	/// otherwise it moves one tile. With tileSize 1 and brush index 2, a walker at (0,0) heading
	/// right lands on (3,0) if that cell is floor, else on (1,0).
	/// </summary>
	void moveGenerator(int dir, int brushIndex)
	{
		switch (brushIndex)
		{
		case 0:
			movePerTile = 1;
			break;

		case 1:
			movePerTile = 2;
			break;

		case 2:
			movePerTile = 3;
			break;

		case 3:
			movePerTile = 4;
			break;
		}

		switch (dir)
		{
			//Para cima
		case 0:
			if (createdTiles.Contains (new Vector3 (transform.position.x, transform.position.y + (tileSize * movePerTile))))
			{
				transform.position = new Vector3 (transform.position.x, transform.position.y + (tileSize * movePerTile), 0);
			}
			else
			{
				transform.position = new Vector3 (transform.position.x, transform.position.y + tileSize, 0);
			}

			break;

			//Para direita
		case 1:
			if (createdTiles.Contains (new Vector3 (transform.position.x + (tileSize * movePerTile), transform.position.y, 0)))
			{
				transform.position = new Vector3 (transform.position.x + (tileSize * movePerTile), transform.position.y, 0);
			}
			else
			{				
				transform.position = new Vector3 (transform.position.x + tileSize, transform.position.y, 0);
			}

			break;

			//Para baixo
		case 2:
			if (createdTiles.Contains (new Vector3 (transform.position.x, transform.position.y - (tileSize * movePerTile), 0)))
			{
				transform.position = new Vector3 (transform.position.x, transform.position.y - (tileSize * movePerTile), 0);
			}
			else
			{						
				transform.position = new Vector3 (transform.position.x, transform.position.y - tileSize, 0);
			}

			break;


			//Para esquerda
		case 3:
			if (createdTiles.Contains (new Vector3 (transform.position.x - (tileSize * movePerTile), transform.position.y, 0)))
			{
				transform.position = new Vector3 (transform.position.x - (tileSize * movePerTile), transform.position.y, 0);
			}
			else
			{
				transform.position = new Vector3 (transform.position.x - tileSize, transform.position.y, 0);
			}

			break;
		}
	} //fim da movimentação

	/// <summary>
	/// The square grows right and up from the walker: x steps by height and y by width. So brush
	/// size 1 covers the walker's cell plus the cells to its right, above, and diagonally up-right.
	/// Each new cell sets modifyDir, so the next step picks a fresh direction.
	/// </summary>
	void CreateTile(int tileIndex, int brushIndex, float _tileChance)
	{
		for (int height = 0; height <= brushSizes [brushIndex]; height++)
		{
			for (int width = 0; width <= brushSizes [brushIndex]; width++)
			{
				Vector3 pos = new Vector3 (transform.position.x + (tileSize * height), transform.position.y + (tileSize * width));
				_tileChance = Random.value;

				if (!createdTiles.Contains (pos))
				{
					modifyDir = true;
					GameObject tile = Instantiate (tiles[tileIndex], pos, transform.rotation);
					createdTiles.Add (tile.transform.position);
					tile.transform.parent = tilesParent.transform;

					if (qntExtraLifeInScene < 1 && Random.value < extraLifeChance && extra_life_box)
					{
						// The box goes at the walker's position, not at the new tile.
						Instantiate (extra_life_box, transform.position, transform.rotation);
						qntExtraLifeInScene = 2;
					}
				}

				else
				{
					// A cell that is already floor adds one step to the loop. With a one-cell
					// brush, every step therefore adds either a tile or a step, and the walk
					// continues until this walker has placed fixedTileAmount tiles or progress
					// reaches 100.
					tileAmount++;
				}
			}
		}

	}

	/// <summary>
	/// Spawns a child walker at the current position under newGeneratorsParent, so it counts toward
	/// the cap on Update's next read; the cap is checked again here. The arrays assigned below are
	/// shared with the new walker, not copied. Its direction table has its last entry fixed at 1,
	/// and enabledThis is called only after every field is set.
	/// </summary>
	void CreateNewFloorGenerator ()
	{
		if (generatorInScene < maxGeneratorPerScene)
		{
			GameObject newGen = Instantiate (newGenerator, transform.position, transform.rotation);
			newFloorGenerator newGenClass = newGen.GetComponent<newFloorGenerator> ();
			newGen.transform.parent = newGeneratorsParent.transform;

			newGenClass.lvlGenerator = this;
			newGenClass.tiles = tiles;
			newGenClass.tileChance = tileChance;
			newGenClass.tileSize = tileSize;
			newGenClass.wall = wall;
			newGenClass.fixedTileAmount = (int)fixedTileAmount;
			newGenClass.tileAmount = (int)fixedTileAmount;

			newGenClass.yellowBox = yellowBox;
			newGenClass.maxYellowBoxInScene = maxYellowBoxInScene;
			newGenClass.decoration = decoration;
			newGenClass.decorationChances = decorationChances;
			newGenClass.createDecorationChance = createDecorationChance;

			newGenClass.enemies = enemies;
			newGenClass.enemiesChance = enemiesChance;			
			newGenClass.spawnEnemiesChance = spawnEnemiesChance;
			newGenClass.maxEnemiesInScene = maxEnemiesInScene;
			newGenClass.minDistanceToSpawn = minDistanceToSpawn;

			newGenClass.moveChance = new float[4];
			newGenClass.moveChance[0] = Random.value;
			newGenClass.moveChance[1] = Random.value;
			newGenClass.moveChance[2] = Random.value;
			newGenClass.moveChance[3] = 1;

			newGenClass.waitTime = waitTime;

			newGenClass.enabledThis ();
		}
	}

	void SpawnObjects (float spawnChance, int objectIndex)
	{
		// Skips positions that already hold a decoration or an enemy.
		if (spawnChance <= createDecorationChance && !createdObjectsPos.Contains (transform.position) && !createdEnemies.Contains(transform.position))
		{
			GameObject objct = Instantiate (decoration [objectIndex], transform.position, transform.rotation);
			createdObjectsPos.Add (objct.transform.position);
			objct.transform.parent = objectsParent.transform;
		}
	}

	void SpawnEnemy (int enemyIndex)
	{
		// Enemies must stand at least minDistanceToSpawn from the origin, where the walk starts.
		// They are created inactive and only woken by CheckEnemiesActive after the walls exist.
		float distance = Vector2.Distance (new Vector3 (0, 0, 0), transform.position);

		if (distance >= minDistanceToSpawn && Random.value <= spawnEnemiesChance && !createdEnemies.Contains (transform.position) && !createdObjectsPos.Contains (transform.position) && createdEnemies.Count < maxEnemiesInScene)
		{
			GameObject enemy = Instantiate (enemies [enemyIndex], transform.position, transform.rotation);
			createdEnemies.Add (enemy.transform.position);
			createdEnemiesTransform.Add (enemy.transform);

			enemy.transform.parent = enemiesParent.transform;
			enemy.SetActive (false);
		}
	}

	void spawnTraps (int trapIndex)
	{
		// Traps never go on the origin cell or on a cell that already has a trap, up to
		// maxTrapsInScene; they do not check decorations or enemies.
		if (!createdTrapsPos.Contains (transform.position) && transform.position != Vector3.zero && createdTrapsPos.Count < maxTrapsInScene)
		{
			GameObject trap = Instantiate (traps [trapIndex], transform.position, transform.rotation);
			createdTrapsPos.Add (trap.transform.position);
			trap.transform.parent = trapsParent.transform;
		}
	}

	void finish()
	{	
			// CreateWalls has no yield before its end, so StartCoroutine runs it to completion,
			// end_Generator included, before the enemies are switched on.
			StartCoroutine (CreateWalls ());

		CheckEnemiesActive ();
	}

	/// <summary>
	/// Two passes. Every empty cell among the eight neighbours of a floor tile becomes a wall, then
	/// every empty cell around a wall becomes a border, giving a ring two cells thick around all
	/// floor.
	/// </summary>
	IEnumerator CreateWalls()
	{
		foreach (Vector3 item in createdTiles)
		{
			for (int width = -1; width <= 1; width++)
			{
				for (int height = -1; height <= 1; height++)
				{
					Vector3 pos = new Vector3 (item.x + tileSize * width, item.y + tileSize * height);

					if (!createdTiles.Contains (pos) && !createdWallsPos.Contains(pos))
					{
						GameObject wall = Instantiate (this.wall, pos, transform.rotation);
						createdWalls.Add (wall.transform);
						createdWallsPos.Add (wall.transform.position);
						wall.transform.parent = wallParent.transform;
					}
				}
			}
		}

		foreach (Vector3 item in createdWallsPos)
		{
			for (int width = -1; width <= 1; width++)
			{
				for (int height = -1; height <= 1; height++)
				{
					Vector3 pos = new Vector3 (item.x + tileSize * width, item.y + tileSize * height);

					if (!createdTiles.Contains (pos) && !createdWallsPos.Contains(pos) && !createdWallBordersPos.Contains(pos))
					{
						GameObject wall = Instantiate (wallBordes, pos, transform.rotation);
						createdWallBorders.Add (wall.transform);
						createdWallBordersPos.Add (wall.transform.position);
						wall.transform.parent = wallParent.transform;
					}
				}
			}
		}

		end_Generator ();

		yield break;
	}

	/// <summary>
	/// Unity's Vector3 == compares within a small tolerance, unlike the exact match of
	/// List.Contains, so near-equal positions also count here. Any wall on floor, and any border on
	/// floor or on a wall, is deactivated, at a cost of walls times tiles.
	/// </summary>
	void checkWallAndBordes()
	{
		foreach (Transform wall in createdWalls)
		{
			foreach (Vector3 tile in createdTiles)
			{
				if (tile == wall.position)
				{
					wall.gameObject.SetActive (false);
				}
			}
		}

		foreach (Transform border in createdWallBorders)
		{
			foreach (Vector3 tile in createdTiles)
			{
				if (tile == border.position)
				{
					border.gameObject.SetActive (false);
				}
			}

			foreach (Vector3 wall in createdWallsPos)
			{
				if (wall == border.position)
				{
					border.gameObject.SetActive (false);
				}
			}
		}
	}

	void CheckEnemiesActive()
	{
		// Wakes the enemies that SpawnEnemy left inactive.
		foreach (Transform enemy in createdEnemiesTransform)
		{
			enemy.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Pans the camera to the portal and locks play for two seconds while switching back to the
	/// normal music. It then hands control back and points the arrow at the portal.
	/// </summary>
	IEnumerator showPortal()
	{
		CameraController.instance.target = createdPortal.position;
		CameraController.instance.alternativeTarget = true;
		GameManager.instance.lockAll = true;

		actionMusic.enabled = false;

		if (!normalMusic.isPlaying)
		{
			normalMusic.Play ();
			normalMusic.loop = true;
		}

		yield return new WaitForSeconds (2);

		CameraController.instance.alternativeTarget = false;
		GameManager.instance.lockAll = false;

		arrows.instance.setGreenDestiny (createdPortal.position);
	}

	void end_Generator()
	{
		loadUI.gameObject.SetActive (false);
		checkWallAndBordes ();
		GameManager.instance.lockAll = false;
		// Setting this freezes progress and the walker count in Update and lets the portal, music
		// and camera branch run.
		endGenerate = true;
	}
}
