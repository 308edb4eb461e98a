/*
 * Plays AudioClips straight from m_Clips on an AudioSource that Init adds to this object, so Init
 * must run before any other method. Play sets the clip and loop flag and restarts the source. The
 * gender methods use PlayOneShot, which leaves the assigned clip alone.
 */
using UnityEngine;

public class C_AngryAudioold : MonoBehaviour 
{
    public AudioClip[] m_Clips;
    public AudioSource m_AudioSource;

	// Use this for initialization
	void Start () 
    {
	}

    //-----------------------------------------------------------------------------

	// Update is called once per frame
	void Update () 
    {
	
	}

    //-----------------------------------------------------------------------------

    public void StopAll()
    {
        m_AudioSource.Stop();
    }
    //-----------------------------------------------------------------------------

    public void Play( int which, bool loop )
    {
        m_AudioSource.loop = loop;
        m_AudioSource.clip = m_Clips[which];
        m_AudioSource.Play();
    }
    //-----------------------------------------------------------------------------

    public void Init()
    {
        // Adds a new AudioSource component rather than looking one up.
        m_AudioSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
        m_AudioSource.playOnAwake = false;
        m_AudioSource.loop = false;
    }
    //-----------------------------------------------------------------------------

    public void PlayHello( bool ismale )
    {
        // Here male picks 5 to 9 and female 0 to 4.
        int random = Random.Range(0, 5);
        if( ismale == true ) { random += 5; }
        m_AudioSource.PlayOneShot( m_Clips[random] );
    }
    //-----------------------------------------------------------------------------

    public void PlayNo( bool ismale )
    {
        int random = Random.Range(0, 5);
        if( ismale == true ) { random += 5; }

        // The pick is overwritten, so clip 10 plays for either gender; PlayYes and PlayFootsteps
        // do the same with 25 and 10.
        random = 10;
        m_AudioSource.PlayOneShot( m_Clips[random] );
    }
    //-----------------------------------------------------------------------------

    public void PlayYes( bool ismale )
    {
        int random = Random.Range(0, 5);
        if( ismale == true ) { random += 5; }

        random = 25;
        m_AudioSource.PlayOneShot( m_Clips[random] );
    }
    //-----------------------------------------------------------------------------

    public void PlayFootsteps( bool ismale )
    {
        int random = Random.Range(0, 5);
        if( ismale == true ) { random += 5; }

        random = 10;
        m_AudioSource.PlayOneShot( m_Clips[random] );
    }
    //-----------------------------------------------------------------------------

    public void PlayBuildingSounds()
    {
        if( m_AudioSource.isPlaying ) { return; }

        // Picks a random clip from 30 to 32 and starts it only when the source is idle, so it
        // never cuts off a sound.
        int random = Random.Range(30, 33);
        m_AudioSource.clip = m_Clips[random];
        m_AudioSource.Play();
    }
    //-----------------------------------------------------------------------------
}
