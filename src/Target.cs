/*
 * Shows a random enemy or peaceful sprite, keeps turning to face the player, and, after a kill
 * delay, adds or subtracts 100 score, starts its spawner's respawn timer and hides itself.
 */
using UnityEngine;
using System.Collections;

public class Target : MonoBehaviour {

private GGGame GS;
public TargetSpawn TS;
private Vector3 direction;
	private Transform playerPos;

	public SpriteRenderer SR;
	public Sprite[]	enemy;
	public Sprite[]	peace;

	public bool isEnemy;


	// Use this for initialization
	void Start () {
		GS = GGGame.Instance;
		playerPos = GameObject.FindWithTag("Player").transform;
	}
	
	// Update is called once per frame
	void Update () {
		transform.LookAt(playerPos);
	}

	public void SelectTarget(bool onlyEnemy = true){//if true, enemy only
		if (onlyEnemy) {
			isEnemy = true;
			SR.sprite = enemy [UnityEngine.Random.Range (0, (enemy.Length))];
			return;
		}
		// The integer Random.Range excludes its maximum, so r runs 0 to 100, and r < 50 matches 50
		// of those 101 values.
		int r = UnityEngine.Random.Range (0, 101);//50%/50% 
		if (r < 50) {
			isEnemy = true;
			SR.sprite = enemy [UnityEngine.Random.Range (0, (enemy.Length))];
		} else {
			isEnemy = false;
			SR.sprite = peace [UnityEngine.Random.Range (0, (peace.Length))];
		}
	}

	public IEnumerator KillTarget (float time){
		yield return new WaitForSeconds(time);
		if (isEnemy) {
			GGGame.Instance.AddScore(100);
		} else {
			GGGame.Instance.AddScore(-100);
		}
		// Starting the spawner's timer lets its Update reactivate this object after timeToRespawn,
		// with a fresh enemy sprite.
		TS.SetTimer ();
		gameObject.SetActive (false);
	}

	public void StartKillTarget(float time = 0){
		StartCoroutine(KillTarget(time));
	}
}
