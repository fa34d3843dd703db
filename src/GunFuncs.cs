using UnityEngine;

public class GunFuncs : MonoBehaviour
{

    //Script for shooting. Includes audio and some randomization
    [SerializeField]
    private GameObject bullet;
    //Recoil script is run on shoot to animate the weapon, this has the same idea on the audio
    [SerializeField]
    private AudioClip shootClip;
    //Other variables for randomization of gun shots
    [SerializeField]
    private float scaleDifference = 0.1f, scaleBase = 1, acc = 1;
    //If no audio source - allows script to be used without change
    private AudioSource aud;

    //Start script needs to find the audiosource
    void Start()
    {
        aud = GetComponent<AudioSource>();
    }

    //Fire script creates a bullet, changes its scale, randomizes the audio and plays it.
    public void Fire()
    {
        //Firing consists of instantiating a game object and then some random bits
        //These variables dictate the nature of the randomness
        Vector3 spread = new Vector3(Random.Range(-acc, acc), Random.Range(-acc, acc),0);
        //Bullet object is spawned
        GameObject bul = Instantiate(bullet, transform.position, Quaternion.Euler(transform.eulerAngles + spread));
        //Bullet scale is set to a randomized value between the base - difference and base + difference
        float scl = Random.Range(scaleBase - scaleDifference, scaleBase + scaleDifference);
        //Rescales the bullet to the random value
        bul.transform.localScale = new Vector3(scl, scl, scl);
        //Randomizes the audio
        AudRandom();
        //Plays the audio if there is an AudioSource on the gun
        if (aud)
        {
            aud.PlayOneShot(shootClip);
        }
    }

    //Audio randomizer script
    private void AudRandom()
    {
        if (aud)
        {
            // Pitch is set before PlayOneShot so each shot sounds slightly different.
            aud.pitch = Random.Range(0.98f, 1.02f);
        }
    }
}
