/*
 * Plays character voice and effect sounds through one AudioSource, copying settings from prefab
 * objects picked by index. Init must run first, because it fetches the AudioSource on this object.
 * Each Play method computes an index into m_AudioPrefabs, usually a random pick from a male range
 * shifted up to the matching female range. It hands that index to InstantiateSound, which stops
 * whatever was playing and restarts the shared source with the new clip, so only one sound plays
 * at a time.
 */
using UnityEngine;

public class C_AngryAudio : MonoBehaviour 
{
    public AudioSource m_AudioSource;
    public GameObject[] m_AudioPrefabs;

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


   public void InstantiateSound( int which, Vector3 location )
   {
        // which must be a valid index; an empty slot returns without stopping the current sound.
        if( m_AudioPrefabs[which] == null ) { return; } 

        m_AudioSource.Stop();
        // The prefab must carry an AudioSource. Its clip, volume, loop flag and 3D distance range
        // are copied onto the shared source, which stays wherever this object is.
        AudioSource pPrefabAudio = m_AudioPrefabs[which].GetComponent<AudioSource>();
       m_AudioSource.clip = pPrefabAudio.clip;
       m_AudioSource.volume = pPrefabAudio.volume;
       m_AudioSource.loop = pPrefabAudio.loop;
       m_AudioSource.minDistance = pPrefabAudio.minDistance;
       m_AudioSource.maxDistance = pPrefabAudio.maxDistance;
       m_AudioSource.Play();
   }

    public void PlayInSpace( int which, Vector3 location )
    {
        InstantiateSound(which, location);
    }
    public void PlayInSpace( int which, Vector3 location, bool loop )
    {
        InstantiateSound(which, location);
    }
    //-----------------------------------------------------------------------------

    public void StopAll()
    {
        m_AudioSource.Stop();
    }
    //-----------------------------------------------------------------------------

    public void Play( int which, bool loop = false )
    {
        InstantiateSound( which, transform.position );
    }
    //-----------------------------------------------------------------------------

    public void Init()
    {
        m_AudioSource = transform.audio;
        // Sound starts only from the Play methods, and a sound loops only if its prefab's source
        // is set to loop.
        m_AudioSource.playOnAwake = false;
        m_AudioSource.loop = false;
    }
    //-----------------------------------------------------------------------------

    public void PlayHello( bool ismale )
    {
        // Integer Range excludes its upper bound, so male picks 0 to 4 and female 5 to 9.
        int random = Random.Range(0, 5);
        if( ismale == false ) { random += 5; }
        InstantiateSound( random, transform.position );
    }
    //-----------------------------------------------------------------------------

    public void PlayWantTea( bool ismale )
    {
        // Male picks 80 to 82, female 83 to 85.
        int random = Random.Range(80, 83);
        if( ismale == false ) { random += 3; }
        InstantiateSound( random, transform.position );
    }
    //-----------------------------------------------------------------------------

    public void PlayAha( bool ismale )
    {
        // Male picks 70 to 72, female 73 to 75.
        int random = Random.Range(70, 73);
        if( ismale == false ) { random += 3; }
        InstantiateSound( random, transform.position );
    }
    //-----------------------------------------------------------------------------

    public void PlayNo( bool ismale )
    {
        // Male picks 59 to 62; the female shift of 5 gives 64 to 67, skipping 63.
        int random = Random.Range(59, 63);
        if( ismale == false ) { random += 5; }
        InstantiateSound( random, transform.position );
    }
    //-----------------------------------------------------------------------------

    public void PlayBored( bool ismale )
    {
        // Male gets index 30 to 32, female 33 to 35.
        int random = Random.Range(0, 3);
        if( ismale == false ) { random += 3; }
        InstantiateSound( 30 + random, transform.position );
    }
    //-----------------------------------------------------------------------------

    public void PlayMeh( bool ismale )
    {
        // Male gets index 46 to 48, female 49 to 51.
        int random = Random.Range(0, 3);
        if( ismale == false ) { random += 3; }
        InstantiateSound( 46 + random, transform.position );
    }
    //-----------------------------------------------------------------------------

    public void PlayBabble( bool ismale )
    {
        // Male gets index 55 or 56, female 57 or 58.
        int random = Random.Range(0, 2);
        if( ismale == false ) { random += 2; }
        InstantiateSound( 55 + random, transform.position );
    }
    //-----------------------------------------------------------------------------
   
    public void PlaySocialBreak( bool ismale )
    {
        // There is no randomness here: male gets 22, female 23.
        int random = 0;
        if( ismale == false ) { random += 1; }
        InstantiateSound( 22 + random, transform.position );
    }
    //-----------------------------------------------------------------------------

    public void PlayGreetHappy( bool ismale )
    {
        // Male gets index 36 or 37, female 38 or 39.
        int random = Random.Range(0, 2);
        if( ismale == false ) { random += 2; }
        InstantiateSound( 36 + random, transform.position );
    }
    //-----------------------------------------------------------------------------

    public void PlayGreetGrumpy( bool ismale )
    {
        // Male gets index 40 to 42, female 43 to 45.
        int random = Random.Range(0, 3);
        if( ismale == false ) { random += 3; }
        InstantiateSound( 40 + random, transform.position );
    }
    //-----------------------------------------------------------------------------

    public void PlayYes( bool ismale )
    {
        int random = Random.Range(0, 5);
        if( ismale == false ) { random += 5; }

        // The random pick is overwritten, so index 25 plays for either gender.
        random = 25;
        InstantiateSound( random, transform.position );
    }
    //-----------------------------------------------------------------------------

    public void PlayFootsteps( bool ismale )
    {
        int random = Random.Range(0, 5);
        if( ismale == true ) { random += 5; }

        // Likewise, index 10 plays for either gender.
        random = 10;
        InstantiateSound( random, transform.position );
    }
    //-----------------------------------------------------------------------------

    public void PlayBuildingSounds()
    {
        // Waits out any sound, voice lines included, rather than cutting it off.
        if( m_AudioSource.isPlaying ) { return; }

       InstantiateSound( 12, transform.position );

    }
    //-----------------------------------------------------------------------------
}
