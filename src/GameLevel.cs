using UnityEngine;
using System.Collections.Generic;

public class GameLevel : MonoBehaviour {
	//Spawning and level bounds
	
	public string FallDeathDescription = "Forgot a parchute";

	public Transform[] SpawnPoints;
	public Transform[] GemPoints;

	public Transform boundsMin;
	public Transform boundsMax;

	public Transform camBoundsMin;
	public Transform camBoundsMax;

	// visual for death line
	public Transform DeathLine;
	public GameObject DeathLineEffect;

	public Material Skybox;

	public GameObject GemObject;
	public int GemCount;
	public int GemsRemaining;

	public Destructible2D.D2dDestructible ground;
	public float texelWidth;
	public float texelHeight;

	void Start() {
		List<int> validPositions = new List<int>();
		for(int i = 0; i < GemPoints.Length; i++) {
			validPositions.Add(i);
		}

		// spawn gems
		GemsRemaining = GemCount;
		// Each pass removes the chosen index from validPositions, so no two gems share a point.
		// GemCount must not exceed GemPoints.Length, or Random.Range returns 0 on an empty list
		// and the indexing throws.
		for(int i = 0; i < GemCount; i++) {
			// spawn gem
			GameObject gem = Instantiate(GemObject);
			// get our random position
			int rand = Random.Range(0, validPositions.Count);
			// rand indexes the shrinking list of unused points, not GemPoints itself.
			int point = validPositions[rand];
			validPositions.RemoveAt(rand);

			// move to the random position
			gem.transform.position = GemPoints[point].position;
			// make it visible
			gem.SetActive(true);
		}

		// get our ground texture texel width/height so we can get a resolution independent destructible size
		texelWidth = (boundsMax.position.x - boundsMin.position.x) / ground.AlphaTex.width;
		// World units per alpha-texture pixel, e.g. bounds 40 units wide over a 1024-pixel texture
		// give about 0.039 per texel.
		texelHeight = (boundsMax.position.y - boundsMin.position.y) / ground.AlphaTex.height;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
