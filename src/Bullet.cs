/*
 * A projectile that ShootForce aims at hitPoint, offsets by the spread angles and pushes forward,
 * and that is destroyed lifeTime seconds after Start. When its trigger touches an object tagged
 * Target, it spawns firePrefab parented to that target and starts the target's kill with the same
 * lifeTime. Its first physical collision with anything not tagged Target plays slimeSound, resets
 * its rotation and sets isDone. From then on, Update widens lavaMesh on X and Z every frame.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public Weapon myWeapon;

    public Transform shotPoint;
    public Vector3 hitPoint;

    public float speed;

    public float spreadX;
    public float spreadY;

    public float newScale;
    float stepScale;

    public float lifeTime;

    public AudioClip slimeSound;

    public GameObject lavaMesh;

    public GameObject firePrefab;

    bool isDone;
    // Start is called before the first frame update
    void Start()
    {
        isDone = false;

        Destroy(this.gameObject, lifeTime);
        // stepScale uses only the first frame's deltaTime, so growth per frame stays fixed; e.g.
        // newScale 2, lifeTime 4 and deltaTime 0.02 give 0.01 per frame.
        stepScale = (newScale / lifeTime) * Time.deltaTime;
    }

    // Update is called once per frame
    void Update()
    {
        if(isDone)
        {
            lavaMesh.transform.localScale = new Vector3(lavaMesh.transform.localScale.x + stepScale, lavaMesh.transform.localScale.y, lavaMesh.transform.localScale.z + stepScale);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.CompareTag("Target"))
        {
            GameObject fire = Instantiate(firePrefab, col.transform.position, Quaternion.identity);
            fire.transform.parent = col.transform;

            col.GetComponent<Target>().StartKillTarget(lifeTime);
        }
    }

    void OnCollisionEnter(Collision col)
    {
        // isDone makes the sound and rotation reset happen only once, even after further
        // collisions.
        if(!col.gameObject.CompareTag("Target") && !isDone)
        {
            SoundPlayer.Instance.PlaySound(slimeSound);

            transform.rotation = Quaternion.identity;
            isDone = true;
        }
    }

    public void ShootForce()
    {
        transform.LookAt(hitPoint);
        // The spread is applied after LookAt, so it offsets the aim direction: spreadY tilts pitch
        // (X) and spreadX turns yaw (Y).
        transform.eulerAngles = new Vector3(transform.eulerAngles.x + spreadY, transform.eulerAngles.y + spreadX, transform.eulerAngles.z);
        // The force is relative, so it follows the rotation with spread applied rather than world
        // forward.
        transform.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * speed);
    }
}
