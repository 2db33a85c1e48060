/*
 * Spins a pickup each frame. When the player touches it, it raises the engine's count, spawns
 * sparkles, has the engine play a sound and bank one prism, then hides itself.
 */
using UnityEngine;

public class Collectable : MonoBehaviour
{
    public ParticleSystem sparkles;
    private GameEngine engine;

    public float rotationX = 10f;
    public float rotationY = 10f;
    public float rotationZ = 3f;

    void Start()
    {
        engine = GameObject.Find("GameEngine").GetComponent<GameEngine>();
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(new Vector3(rotationX * Time.deltaTime, rotationY * Time.deltaTime, rotationZ * Time.deltaTime));
    }

    void OnTriggerEnter (Collider hit)
    {
        if(hit.tag =="Player")
        {
            engine.collected++;
            Instantiate(sparkles, transform.position, transform.rotation);
            engine.CollectedPrism();
            // An inactive object gets no more trigger events, so each pickup is counted only once.
            gameObject.SetActive(false);
        }
    }
}
