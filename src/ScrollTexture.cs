/*
 * Slides this UI element left at scrollSpeed units per second until its x is no longer right of
 * posL, then snaps it to posR, so the scroll repeats.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollTexture : MonoBehaviour {

    public Transform posL;
    public Transform posR;
    RectTransform posLRect;
    RectTransform posRect;
    public float scrollSpeed = 25;

    // Use this for initialization
    void Start () {
        posLRect = posL.GetComponent<RectTransform>();
        posRect = GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update () {
	    if (posLRect.position.x < posRect.position.x)
        {
            transform.Translate(new Vector3(-scrollSpeed * Time.deltaTime, 0, 0));
        }

        else
        {
            transform.position = posR.position;
        }
	}
}
