/*
 * Plays animations and audio on this object on named requests. Each sound method acts only when
 * the given name equals this GameObject's name, so one broadcast call can single out one object.
 * Entering a trigger plays a random clip.
 */
using UnityEngine;

[System.Serializable]
public class TriggerState : MonoBehaviour
{
    public AudioClip[] sounds;

    public virtual void Play(string state)
    {
        // A request made while another animation is playing is dropped, as is an empty or unknown
        // state name.
        if (animation && !animation.isPlaying)
        {
            if ((state != string.Empty) && (animation[state]))
            {
                animation.Play(state);
            }
        }
    }

    public virtual void PlaySound(string soundName)
    {
        if (!audio)
        {
            return;
        }

        if ((name == soundName) && (!audio.isPlaying))
        {
            Debug.Log("play " + soundName);
            audio.Play();
        }
    }

    public virtual void PlayRandomSound(string soundName)
    {
        if (!audio)
        {
            return;
        }

        if ((name == soundName) && (sounds.Length > 0))
        {
            // Integer Random.Range excludes its maximum, so the index runs from 0 to Length - 1.
            int _randomClip = Random.Range(0, sounds.Length);
            audio.clip = sounds[_randomClip];
            audio.Play();
        }
    }

    public virtual void StopSound(string soundName)
    {
        if (!audio)
        {
            return;
        }

        // An empty name stops every receiver that is playing, not just the named one.
        if ((name == soundName) || (soundName == string.Empty))
        {
            if ((name == soundName) || (soundName == string.Empty))
            {
                if (audio.isPlaying)
                {
                    audio.Stop();
                }
            }
        }
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (!audio)
        {
            return;
        }

        // Passes the object's own name so the name check in PlayRandomSound passes for any
        // collider that enters.
        PlayRandomSound(name);
    }
}
