/*
 * Grows its particle system's start size by one unit per second until it reaches maxSize, and
 * destroys its own GameObject when disabled.
 */
using UnityEngine;

public class Fire : MonoBehaviour
{
    ParticleSystem pSystem;

    public float maxSize;

    void OnDisable()
    {
        Destroy(this.gameObject);
    }

    void Awake()
    {
        pSystem = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        if(pSystem.startSize < maxSize)
        {
            pSystem.startSize += Time.deltaTime;
        }
    }
}
