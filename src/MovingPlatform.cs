/*
 * Moves the platform through its waypoints in order at moveSpeed, pausing delay seconds at each
 * one before SwitchPlatform chooses the next. When needsPlayer is set, it waits until something is
 * parented to it, such as a player standing on it.
 */
using UnityEngine;

public class MovingPlatform : MonoBehaviour {

	public Transform[] waypoints;
	public Transform currentWaypoint;
	bool returningPos;
	public bool needsPlayer;
	bool hasPlayer;
	bool isSwitching;
	public float moveSpeed = 5;
	public float delay = 3;

	// Use this for initialization
	void Start () {
		currentWaypoint = waypoints [0];
	}

	// Update is called once per frame
	void Update () {
		if (!returningPos && (!needsPlayer || hasPlayer)) {
			float dist = Vector3.Distance(transform.position, currentWaypoint.position);
			if (dist > 0.1f) {
				transform.position = Vector3.MoveTowards (transform.position, currentWaypoint.position, moveSpeed * Time.deltaTime);
			} else if (!isSwitching) {
				isSwitching = true;
				Invoke ("SwitchPlatform", delay);
			}
		} else if (transform.childCount > 0) {
			hasPlayer = true;
		}
	}

	/// <summary>
	/// Advances to the next waypoint and wraps to 0 after the last. A needsPlayer platform instead
	/// sets returningPos, which stops all further movement.
	/// </summary>
	void SwitchPlatform() {
		int i = 0;
		for (int j = 0; j < waypoints.Length; j++) {
			if (currentWaypoint == waypoints [j]) {
				i = j + 1;
				break;
			}
		}

		if (i + 1 > waypoints.Length) {
			if (!needsPlayer) {
				i = 0;
			} else {
				returningPos = true;
				i = 0;
			}
		} 

		currentWaypoint = waypoints [i];
		isSwitching = false;
	}
}
