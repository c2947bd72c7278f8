using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Extra floor walker made by LevelGenerator: lays one tile per step into the level generator's
/// lists until its tiles are laid or the level reaches 100%, then leaves the generator count.
/// </summary>
public class newFloorGenerator : MonoBehaviour {

	public LevelGenerator lvlGenerator;
	public GameObject[] tiles;
	public float[] tileChance;
	public float tileSize;
	public GameObject wall;
	public int fixedTileAmount;
	public int tileAmount;

	public GameObject yellowBox;
	public int maxYellowBoxInScene;
	public GameObject[] decoration;
	public float[] decorationChances;
	public float createDecorationChance;

	public GameObject[] enemies;
	public float[] enemiesChance;
	public float spawnEnemiesChance;
	public int maxEnemiesInScene;
	public float minDistanceToSpawn;

	// Up, right, down, left thresholds compared in order; the last is 1.
	public float[] moveChance;
	public float waitTime;

	public void enabledThis ()
	{
		StartCoroutine (generate ());
	}

	IEnumerator generate ()
	{
		float chanceDir = Random.value;

		for (int i = 0; i < tileAmount && lvlGenerator.progress < 100; i++)
		{
			if (Random.value <= lvlGenerator.chaceYellowBox && lvlGenerator.yellowBoxesParent.transform.childCount < maxYellowBoxInScene && free ())
			{
				place (yellowBox, lvlGenerator.yellowBoxesParent, lvlGenerator.createdObjectsPos);
			}

			float spawnObjectChance = Random.value;
			float maxObjChance = chosenChance (decorationChances);
			for (int i2 = 0; i2 < decorationChances.Length; i2++)
			{
				if (decorationChances [i2] == maxObjChance && spawnObjectChance <= createDecorationChance && free ())
				{
					place (decoration [i2], lvlGenerator.objectsParent, lvlGenerator.createdObjectsPos);
				}
			}

			float maxChanceValue = chosenChance (enemiesChance);
			for (int i2 = 0; i2 < enemies.Length; i2++)
			{
				if (enemiesChance [i2] == maxChanceValue && Vector2.Distance (Vector3.zero, transform.position) >= minDistanceToSpawn && Random.value <= spawnEnemiesChance && free () && lvlGenerator.createdEnemies.Count < maxEnemiesInScene)
				{
					GameObject enemy = place (enemies [i2], lvlGenerator.enemiesParent, lvlGenerator.createdEnemies);
					lvlGenerator.createdEnemiesTransform.Add (enemy.transform);
					enemy.SetActive (false);
				}
			}

			// As in LevelGenerator, a cell already laid adds a step and keeps the direction.
			if (!lvlGenerator.createdTiles.Contains (transform.position))
			{
				place (tiles [0], lvlGenerator.tilesParent, lvlGenerator.createdTiles);
				chanceDir = Random.value;
			}
			else
			{
				tileAmount++;
			}

			transform.position += (chanceDir <= moveChance [0] ? Vector3.up : chanceDir <= moveChance [1] ? Vector3.right : chanceDir <= moveChance [2] ? Vector3.down : Vector3.left) * tileSize;

			yield return new WaitForSeconds (waitTime);
		}

		Destroy (gameObject);
	}

	// The smallest weight still at least the roll, as LevelGenerator picks.
	float chosenChance (float[] chances)
	{
		float roll = Random.value;
		float max = 1;
		foreach (float item in chances)
		{
			if (item <= max && item >= roll)
			{
				max = item;
			}
		}
		return max;
	}

	bool free ()
	{
		return !lvlGenerator.createdObjectsPos.Contains (transform.position) && !lvlGenerator.createdEnemies.Contains (transform.position);
	}

	GameObject place (GameObject prefab, GameObject parent, List<Vector3> positions)
	{
		GameObject obj = Instantiate (prefab, transform.position, transform.rotation);
		positions.Add (obj.transform.position);
		obj.transform.parent = parent.transform;
		return obj;
	}
}
