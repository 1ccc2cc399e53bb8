/*
 * Plays a sprite animation on the attached Image by adding elapsed time each frame and showing the
 * sprite at that time divided by the interval. Play and Stop both reset the elapsed time, and
 * Start begins playback when isPlayOnLoad is set.
 */
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class FrameAnimtion3D : MonoBehaviour
{
    /// <summary>
    /// 精灵列表
    /// </summary>
    public Sprite[] animSprite;
    /// <summary>
    /// 是否循环播放
    /// </summary>
    public bool isLoop;
    /// <summary>
    /// 动画之间的切换时间
    /// </summary>
    public float playTimeInterval = 0.2f;
    /// <summary>
    /// 是否在加载后就开始播放
    /// </summary>
    public bool isPlayOnLoad = true;

    //最近播放了多长时间了
    private float playTime = 0f;

    //当前是否在播放
    private bool isPlaying = false;
    //动画的Image组件
    private Image animImg;

    void Start()
    {
        animImg = GetComponent<Image>();
        if (isPlayOnLoad == true)
        {
            isPlaying = true;
        }
    }

    public void Play()
    {
        isPlaying = true;
        playTime = 0f;
    }

    public void Stop()
    {
        isPlaying = false;
        playTime = 0f;
    }

    void Update()
    {
        if (isPlaying == false)
        {
            return;
        }
        playTime += Time.deltaTime;
        // Example: with an interval of 0.2 and 0.45 s elapsed, the index is 2, which is the third
        // sprite.
        int imgIndex = (int)(playTime / playTimeInterval);

        if (imgIndex >= animSprite.Length)
        {
            if (isLoop == true)
            {
                // On wrap, the elapsed time drops by one full cycle and this frame keeps the
                // previous sprite. With 5 sprites at 0.2 s, 1.05 s becomes 0.05 s.
                imgIndex -= animSprite.Length;
                playTime -= animSprite.Length * playTimeInterval;
                return;
            }
            else
            {
                Stop();
                return;
            }
        }
        animImg.sprite = animSprite[imgIndex];

    }

}
