/*
 * Plays a delayed crowd applause. StartApplause waits one second, then turns on particle emission
 * and plays the scene's applause clip on the shared audio player's second sfx channel. It then
 * fires the "Play" trigger on each pair of hand animators at a random moment. Start registers this
 * component as the static instance and turns emission off, so particles appear only once applause
 * begins. OnDestroy clears the instance only if it still points here.
 */
using UnityEngine;
using System.Collections;

public class Applause : MonoBehaviour
{
    public static Applause instance;
    public Animator[] leftHandAnimators;
    public Animator[] rightHandAnimators;

    public ParticleSystem applauseParticles;


    /// <summary>
    /// Inspector test switch: when set, the next Update clears it and starts applause once.
    /// </summary>
    public bool makeTestStart=false;

    void Start()
    {
        instance = this;
        applauseParticles.enableEmission = false;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    void Update()
    {
        if (makeTestStart)
        {
            makeTestStart = false;
            StartApplause();
        }
    }

    public void StartApplause()
    {
        StartCoroutine(StartApplauseAfter(1f));
    }

    IEnumerator StartApplauseAfter(float delay)
    {
        // Waits delay seconds, then starts particles and sound and triggers each hand pair after
        // its own random delay of 0 to 1.5 s.
        yield return new WaitForSeconds(delay);

        float speed = 1f;
        float time = 0;

        applauseParticles.enableEmission = true;

        if(SceneSounds.instance!=null&&AudioPlayer.instance!=null&&SceneSounds.instance.applause!=null)
        {
            AudioPlayer.instance.PlayOneShot2(SceneSounds.instance.applause);
        }

        // The left and right animators at the same index share one delay, so each pair claps
        // together. rightHandAnimators needs at least as many entries as leftHandAnimators.
        for (int i = 0; i < leftHandAnimators.Length; i++)
        {
            speed = Random.Range(0.8f, 1f);
            time = Random.Range(0f, 1.5f);
            StartCoroutine(StartAfter(time, speed, leftHandAnimators[i]));
            StartCoroutine(StartAfter(time, speed, rightHandAnimators[i]));
        }



        yield return null;
    }

    IEnumerator StartAfter(float time, float speed, Animator handAnimator)
    {
        yield return new WaitForSeconds(time);
        StartAnimator(speed, handAnimator);
        yield return null;
    }

    void StartAnimator(float speed, Animator handAnimator)
    {
        handAnimator.SetTrigger("Play");
    }
}
