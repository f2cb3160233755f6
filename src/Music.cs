/*
 * Singleton wrapper around one AudioSource. Play doesn't restart a track already playing, so
 * repeated menu loads keep it going.
 */
using UnityEngine;

public class Music : ISSingleton<Music>
{

    [SerializeField]
    private AudioSource music;
    

	void Start ()
	{
	}

    public void Play()
    {
        if(!music.isPlaying)
            music.Play();
    }

    public void Stop()
    {
        music.Stop();
    }
}
