using UnityEngine;

public class TargetSpawn : MonoBehaviour {//респавнит обьект, если убили

	public GameObject targetModel;

	public Target target;

	public float timeToRespawn;
	public float respawnTimer;
	public bool isSpawn;


	// Use this for initialization
	void Start () {
		isSpawn = true;
		target.SelectTarget (true);
	}
		
	// Update is called once per frame
	void Update () {
		if (!isSpawn) {
			UpdateTimer ();
		}
	}

	void UpdateTimer (){
		// Counts down only while hidden; at zero or below the target respawns.
		if (respawnTimer > 0) {
			respawnTimer -= Time.deltaTime;
		} else {
			isSpawn = true;
			// Respawned targets are always enemies, as at start.
			target.SelectTarget(true);
			targetModel.SetActive (true);
		}
	}

	public void SetTimer(){
		respawnTimer = timeToRespawn;
		isSpawn = false;
	}
}
