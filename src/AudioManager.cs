/*
 * Plays and stops sounds through two parallel inspector arrays, where soundIds[i] names the sound
 * held by audioSources[i]; Awake publishes the component as the static Instance.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;
    public SoundIds[] soundIds;
    public AudioSource[] audioSources;
    void Awake()
    {
        Instance = this;
    }
    /// <summary>播放音效
    /// 
    /// </summary>
    /// <param name="SOUND_ID"></param>
    public void PlaySound(SoundIds SOUND_ID)
    {
        // Skips playback when sound is turned off in local data; StopSound has no such check, so
        // sounds can still be stopped.
        if (audioSources ==null|| soundIds == null || !LocalDataManager.isSound()) return;
        int i = 0;
        // Takes the first index whose id matches and whose source exists; if there is none, i ends
        // at soundIds.Length and nothing plays.
        for (; i < soundIds.Length; i++)
        {
            if (soundIds[i] == SOUND_ID)//判断枚举类型是否存在
            {
                if (i < audioSources.Length && audioSources[i] != null)
                    break;
            }
        }
        if (i == soundIds.Length) return;
        // A sound that is already playing is left running rather than restarted.
        if (audioSources[i].isPlaying == false)
            audioSources[i].Play();
    }

    public void StopSound(SoundIds SOUND_ID)
    {
        if (audioSources == null || soundIds == null ) return;
        int i = 0;
        for (; i < soundIds.Length; i++)
        {
            if (soundIds[i] == SOUND_ID)//判断枚举类型是否存在
            {
                if (i < audioSources.Length && audioSources[i] != null)
                    break;
            }
        }
        if (i == soundIds.Length) return;
        
            audioSources[i].Stop();
    }
}
