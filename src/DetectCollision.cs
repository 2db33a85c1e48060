using UnityEngine;

public class DetectCollision : MonoBehaviour
{

    public AudioClip land;
    AudioSource sound;
    RaycastHit hit;

    /// <summary>
    /// For the first 2 seconds no landing sound plays, so blocks settling on scene load stay
    /// silent.
    /// </summary>
    bool soundReady;
    public bool isHit = true;

    //For sounds play all the time i couldnt find a better way to do it if im honest other than doing this
    private void Start()
    {
        sound = GetComponent<AudioSource>();
        Invoke("SoundTime", 2);
    }


    void OnTriggerEnter (Collider hit)
    {
        //BLOCKS CAN RUN INTO THE GROUND, AS LONG AS IT ISNT A TRIGGER ZONE, PUT SOUND HERE AS WELL
        if(hit.tag != "Player" && !hit.GetComponent<Collider>().isTrigger && soundReady)
        {
            // After a sound, the next one is held off for 0.2 seconds so one landing does not play
            // several times.
            sound.PlayOneShot(land);
            soundReady = false;
            Invoke("SoundTime", 0.2f);
        }
    }

    void OnTriggerStay(Collider hit)
    {
        //With this in place if something JUST stays where its suppose to be it doesnt crash into something, otherwise it acts like it hit something
        if(!hit.GetComponent<Collider>().isTrigger)
        {
            // Resting on a solid collider keeps the sound disarmed; it only re-arms 0.2 seconds
            // after leaving.
            soundReady = false;
        }
    }

    void OnTriggerExit (Collider hit)
    {
        Invoke("SoundTime", 0.2f);
    }

    void SoundTime()
    {
        soundReady = true;
    }
}
