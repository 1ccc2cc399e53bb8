/*
 * Plays background music and one-shot effects through two AudioSources. Music and Sound flip the
 * flags ismusic and issound, which both start true. Music also stops or restarts the looping track
 * at once, while issound is read only when an effect is requested.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{

    public AudioClip audio_click;
    public AudioClip audio_clean;
    public AudioClip audio_reward;
    public AudioClip audio_bgm;
    public AudioSource audio_BGM;
    public AudioSource audio_sound;

    bool ismusic=true,issound=true;

    public void Music()
    {
        if (ismusic)
        {
            ismusic = false;
            Audio_StopBGM();
        }
        else
        {
            ismusic = true;
            Audio_BGM();
            
        }
    }

    public void Sound()
    {
        if (issound)
        {
            issound = false;
           
        }
        else
        {
            issound = true;
        }
    }

    //播放背景音乐
    public void Audio_BGM()
    {
        // Audio_BGM does not read ismusic, so a direct call plays the track even after Music has
        // turned it off.
        audio_BGM.clip = audio_bgm;
        audio_BGM.loop = true;
        audio_BGM.Play();
    }
    //停止背景音乐
    public void Audio_StopBGM()
    {
        audio_BGM.clip = audio_bgm;
        audio_BGM.Stop();
    }
    //播放点击音效
    public void Audio_Click()
    {
        if (issound)
        {
            // All effects share audio_sound, so a new effect replaces one that is still playing.
            audio_sound.clip = audio_click;
            audio_sound.Play();
        }
        else
        {
            return;
        }
    }

    //播放清除音效
    public void Audio_Clean()
    {
        if (issound)
        {
            audio_sound.clip = audio_clean;
            audio_sound.Play();
        }
        else
        {
            return;
        }
    }

    //播放音效
    public void Audio_Reward()
    {
        if (issound)
        {
            audio_sound.clip = audio_reward;
            audio_sound.Play();
        }
        else
        {
            return;
        }
        
    }


}
