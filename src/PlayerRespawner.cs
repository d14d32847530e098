/*
 * Moves the singleton game's player forward along this trigger's facing by respDistanceFromBorder
 * units whenever a Player-tagged collider enters.
 */
using UnityEngine;

public class PlayerRespawner : MonoBehaviour {
	private GGGame GS;

	public float respDistanceFromBorder = 50f;
	// Use this for initialization
	void Start () {
		GS = GGGame.Instance;
	}


	void OnTriggerEnter(Collider col){
		if (col.CompareTag("Player")) {
			GS.player.transform.position += transform.forward.normalized * respDistanceFromBorder;
		}
	}
}
