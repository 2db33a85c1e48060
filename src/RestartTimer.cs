/*
 * Once Target enters this trigger, waits delay seconds (default 10) and then calls RestartTooltip
 * on the GameEngine object; hasTriggered makes it fire only once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RestartTimer : MonoBehaviour {

	public GameObject Target;
	public bool hasTriggered;
	public float delay = 10;

	void OnTriggerEnter (Collider hit) {
		if (hit.gameObject == Target && !hasTriggered) {
			hasTriggered = true;
			Invoke ("Restart", delay);
		}
	}

	void Restart() {
		GameEngine gameEngine = GameObject.Find ("GameEngine").GetComponent<GameEngine>();
		gameEngine.RestartTooltip ();
	}
}
