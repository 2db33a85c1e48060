/*
 * Destroys its own object once a 60 second frame-time countdown runs out; RoomSpawner reads
 * endColor.
 */
using UnityEngine;

public class Rooms : MonoBehaviour {

    public string endColor = string.Empty;

    float timer = 60;

    void Update()
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime;
        }

        else
        {
            Destroy(gameObject);
        }
    }
}
