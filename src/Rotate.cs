/*
 * Spins its object every frame at the per-axis speeds, in degrees per second, 25 around z by
 * default.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {

    public float rotationSpeedX;
    public float rotationSpeedY;
    public float rotationSpeedZ = 25;
    
    // Update is called once per frame
    void Update () {
        transform.Rotate(new Vector3(rotationSpeedX * Time.deltaTime, rotationSpeedY * Time.deltaTime, rotationSpeedZ * Time.deltaTime));
    }
}
