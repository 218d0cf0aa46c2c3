/*
 * Keeps one persistent music player across scene loads and cycles background tracks. Scene build
 * index 1 plays from introMusicList, and any other scene switches to musicListTwo. StartMusic
 * starts playback and re-invokes itself when the clip ends. NextSong and PreviousSong move
 * currentMusic with wrap-around and then continue the chain through NextSong, while the pause and
 * unpause methods cancel or re-arm that timer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class MusicManager : MonoBehaviour
{
    public static MusicManager Instance{ get; private set; }
    public AudioSource musicSource;
    public AudioClip currentSong;
    public AudioClip previousSong;
    public List <AudioClip> introMusicList = new List<AudioClip>();
    public List <AudioClip> musicListTwo = new List<AudioClip>();
    public List<AudioClip> allMusicList = new List<AudioClip>();

    public AudioMixer masterVolumeMixer;

    /// <summary>
    /// Index into whichever list the current scene uses, brought back into range by the wrap checks
    /// in each method.
    /// </summary>
    int currentMusic;
    void Awake()
    {
        // The first instance persists across scenes; later copies destroy their own GameObject.
        if(Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        musicSource = GetComponent<AudioSource>();
    }

    // Start is called before the first frame update
    void Start()
    {
        StartMusic();
    }

    public void StartMusic()
    {
        Scene currentScene = SceneManager.GetActiveScene();
        // Clearing any pending StartMusic leaves only one timer chain running.
        CancelInvoke("StartMusic");

        musicSource.clip = introMusicList[Random.Range(0, introMusicList.Count)];
        // Playback waits 0.5 s, which matches the extra 0.5 s added when rescheduling below.
        musicSource.PlayDelayed(0.5f);

        if(musicSource.clip != null)
        {
            previousSong = musicSource.clip;
        }
        // Outside scene index 1, a random musicListTwo clip replaces the intro clip, unless the
        // intro clip is itself in musicListTwo.
        if(currentScene.buildIndex!= 1)
        {
            if (!musicListTwo.Contains(musicSource.clip))
            {
                musicSource.Stop();

                currentMusic++;
                musicSource.clip = musicListTwo[Random.Range(0, musicListTwo.Count)];
                currentSong = musicSource.clip;

                // If the random pick equals previousSong, the entry at the already advanced
                // currentMusic is used instead.
                if(currentSong == previousSong)
                {
                    currentMusic++;
                    musicSource.clip = musicListTwo[currentMusic];
                }

                musicSource.Play();
            }

            if (currentMusic >= musicListTwo.Count)
            {
                currentMusic = 0;
            }
        }
        else
        {
            if (currentMusic >= introMusicList.Count)
            {
                currentMusic = 0;
            }
        }
       
        // For example, a 120 s clip schedules the next StartMusic 120.5 s later.
        Invoke("StartMusic", musicSource.clip.length + 0.5f);
    }

    public void NextSong()
    {
        Scene currentScene = SceneManager.GetActiveScene();
        // Both timers are cancelled, so only this call's schedule remains.
        CancelInvoke("StartMusic");
        CancelInvoke("NextSong");

        if (musicSource.clip != null)
        {
            previousSong = musicSource.clip;
        }

        if(currentScene.buildIndex != 1)
        {
            musicSource.Stop();

            currentMusic++;

            // Advance and wrap: with three tracks, index 2 becomes 3, then 0.
            if (currentMusic >= musicListTwo.Count)
            {
                currentMusic = 0;
            }

            AudioClip audioClip = musicListTwo[currentMusic];
            musicSource.clip = audioClip;

            // Unity's bool test on a clip is false for a missing reference; Play below runs in
            // either case.
            if(audioClip)
            {
                currentSong = musicSource.clip;
                musicSource.Play();
            }
            else
            {
                musicSource.clip = musicListTwo[currentMusic];
                currentSong = musicSource.clip;
            }

            musicSource.Play();
        }
        else
        {
            musicSource.Stop();

            currentMusic++;

            if (currentMusic >= introMusicList.Count)
            {
                currentMusic = 0;
            }

            musicSource.clip = introMusicList[currentMusic];
            currentSong = musicSource.clip;
            
            // Avoids repeating the clip that just played by advancing one more step, with the same
            // wrap.
            if(previousSong == currentSong)
            {
                currentMusic++;
                if (currentMusic >= introMusicList.Count)
                {
                    currentMusic = 0;
                }
                musicSource.clip = introMusicList[currentMusic];
                currentSong = musicSource.clip;
            }

            musicSource.Play();
        }

        CancelInvoke("StartMusic");
        // From here on the chain continues through NextSong rather than StartMusic.
        Invoke("NextSong", musicSource.clip.length + 0.5f);
    }

    public void PreviousSong()
    {
        Scene currentScene = SceneManager.GetActiveScene();
        CancelInvoke("StartMusic");
        CancelInvoke("NextSong");

        if (musicSource.clip != null)
        {
            previousSong = musicSource.clip;
        }

        if (currentScene.buildIndex != 1)
        {
            musicSource.Stop();

            currentMusic--;

            // Stepping back from 0 wraps to the last track.
            if(currentMusic <0)
            {
                currentMusic = musicListTwo.Count - 1;
            }

            AudioClip audioClip = musicListTwo[currentMusic];
            musicSource.clip = audioClip;

            if (audioClip)
            {
                currentSong = musicSource.clip;
                musicSource.Play();
            }
            else
            {
                musicSource.clip = musicListTwo[currentMusic];
                currentSong = musicSource.clip;
            }
            musicSource.Play();
        }
        else
        {
            musicSource.Stop();

            currentMusic--;

            // Also pulls back an index carried over from musicListTwo that is past the end of
            // introMusicList.
            if (currentMusic < 0 || currentMusic >= introMusicList.Count)
            {
                currentMusic = introMusicList.Count - 1;
            }
            musicSource.clip = introMusicList[currentMusic];
            currentSong = musicSource.clip;

            musicSource.Play();
        }

        Invoke("NextSong", musicSource.clip.length + 0.5f);
    }

    public void UnPauseMusic()
    {
        if (!musicSource.isPlaying)
        {
            musicSource.Play();
            // Schedules for the remaining time only. For example, a 180 s clip paused at 60 s
            // fires NextSong after 120.5 s.
            Invoke("NextSong", musicSource.clip.length - musicSource.time + 0.5f);
        }
    }

    public void PauseMusic()
    {
        if(musicSource.isPlaying)
        {
            musicSource.Pause();
            // Cancelling both timers keeps NextSong from firing while the music is paused.
            CancelInvoke("StartMusic");
            CancelInvoke("NextSong");
        }
    }
}
