/*
 * Fires bullets at whatever the main camera's center ray hits, in a way chosen by gun type. Update
 * refreshes the ammo label, counts down the shared burst timer and calls Shooting on each unpaused
 * frame. Each shot spawns a random prefab at the shot point and passes its Bullet the hit point,
 * spread, speed and this weapon before calling ShootForce.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
	[Header("[Weapon Settings]")]
	public GunType gunType;
	public GameObject shotPoint;

	[Header("[Shooting Settings]")]
	public GameObject[] bulletPrefabs;
	public float bulletSpeed;
	public float randomSpreadX;
	public float randomSpreadY;
	public float burstRate = 0.05f;
	public int maxMagazineAmmo;
	private int currentMagazineAmmo;

	/// <summary>
	/// Shared cooldown: a shot is allowed only at or below zero, then it resets to burstRate, or to
	/// the reload time once the magazine empties.
	/// </summary>
	private float timerBurst;
	private float timerReload;

	public Vector3 hitPoint;

	[Header("[Sound Settings]")]
	public AudioClip shotSound;
	public AudioClip reloadSound;

	[Header("[Other Settings]")]
	public UILabel ammoLabel;
	private GGGame GS;

	private void Awake()
	{
		// The reload delay is the reload clip's length, so reloadSound must be assigned before
		// Awake.
		timerReload = reloadSound.length;
	}

	private void Start()
	{
		GS = GGGame.Instance;

		// Every type but the lava gun starts with a full magazine.
		if (gunType != GunType.lavagun)
			currentMagazineAmmo = maxMagazineAmmo;
	}

	private void Update()
	{
		ammoLabel.text = currentMagazineAmmo.ToString();

		if (Time.timeScale != 0)
		{
			if (timerBurst > 0)
				timerBurst -= Time.deltaTime;
			Shooting();
		}
	}

	private void Shooting()
	{
		if (GS.IsFire)
		{
			// Aim comes from the camera center, and bullets spawned at shotPoint head for where
			// this ray hits.
			Ray cast = new Ray(Camera.main.transform.position, Camera.main.transform.forward);
			RaycastHit hit;

			if (gunType == GunType.automate || gunType == GunType.heavy)
			{
				if (timerBurst <= 0 && currentMagazineAmmo > 0)
				{
					SoundPlayer.Instance.PlaySound(shotSound);

					// A miss within 1000 units still plays the sound and spends a round, but
					// spawns no bullet.
					if (Physics.Raycast(cast, out hit, 1000))
					{
						hitPoint = hit.point;

						GameObject bulletGameObject = Instantiate(bulletPrefabs[Random.Range(0, bulletPrefabs.Length)], shotPoint.transform.position, Quaternion.identity);
						bulletGameObject.GetComponent<Bullet>().myWeapon = gameObject.GetComponent<Weapon>();
						bulletGameObject.GetComponent<Bullet>().shotPoint = transform;
						bulletGameObject.GetComponent<Bullet>().hitPoint = hitPoint;
						bulletGameObject.GetComponent<Bullet>().spreadX = Random.Range(-randomSpreadX, randomSpreadX);
						bulletGameObject.GetComponent<Bullet>().spreadY = Random.Range(-randomSpreadY, randomSpreadY);
						bulletGameObject.GetComponent<Bullet>().speed = bulletSpeed;
						bulletGameObject.GetComponent<Bullet>().ShootForce();
					}

					currentMagazineAmmo--;
					timerBurst = burstRate;
				}

				// Example: 30 rounds at a burstRate of 0.05 empty in about 1.5 seconds of firing,
				// and the next shot then waits the length of the reload clip.
				if (currentMagazineAmmo <= 0)
				{
					timerBurst = timerReload;
					currentMagazineAmmo = maxMagazineAmmo;
					SoundPlayer.Instance.PlaySound(reloadSound);
				}
			}
			else if (gunType == GunType.shootgun || gunType == GunType.reloadable)
			{
				if (Physics.Raycast(cast, out hit, 1000))
				{
					SoundPlayer.Instance.PlaySound(shotSound);

					// One pellet per round, each with its own spread; the count is not reduced and
					// no timer applies here.
					for (int i = 0; i < currentMagazineAmmo; i++)
					{
						hitPoint = hit.point;

						GameObject bulletGameObject = Instantiate(bulletPrefabs[Random.Range(0, bulletPrefabs.Length)], shotPoint.transform.position, Quaternion.identity);
						bulletGameObject.GetComponent<Bullet>().myWeapon = gameObject.GetComponent<Weapon>();
						bulletGameObject.GetComponent<Bullet>().shotPoint = transform;
						bulletGameObject.GetComponent<Bullet>().hitPoint = hitPoint;
						bulletGameObject.GetComponent<Bullet>().spreadX = Random.Range(-randomSpreadX, randomSpreadX);
						bulletGameObject.GetComponent<Bullet>().spreadY = Random.Range(-randomSpreadY, randomSpreadY);
						bulletGameObject.GetComponent<Bullet>().speed = bulletSpeed;
						bulletGameObject.GetComponent<Bullet>().ShootForce();
					}
				}
			}
			else if (gunType == GunType.lavagun)
			{
				if (timerBurst <= 0)
				{
					// The lava gun reaches twice as far, ignores the magazine and gets no spread.
					if (Physics.Raycast(cast, out hit, 2000))
					{
						hitPoint = hit.point;

						GameObject bulletGameObject = Instantiate(bulletPrefabs[Random.Range(0, bulletPrefabs.Length)], shotPoint.transform.position, Quaternion.identity);
						bulletGameObject.GetComponent<Bullet>().myWeapon = gameObject.GetComponent<Weapon>();
						bulletGameObject.GetComponent<Bullet>().shotPoint = transform;
						bulletGameObject.GetComponent<Bullet>().hitPoint = hitPoint;
						bulletGameObject.GetComponent<Bullet>().speed = bulletSpeed;
						bulletGameObject.GetComponent<Bullet>().ShootForce();

						timerBurst = burstRate;
					}
				}
			}
		}
		else
		{
			// Releasing fire stops the looping sound only for the lava gun.
			if (gunType == GunType.lavagun)
				SoundPlayer.Instance.StopLoopSound();
		}
	}
}
