using UnityEngine;

/// <summary>
/// State shared by the scenes: the current level and the game's rules for moving on.
/// </summary>
public class CommonStateGame : Singleton<CommonStateGame>
{
    // the next level asks for the star quota
    public bool m_is_star_quota = true;
    // a lost level may be skipped by a rewarded video
    public bool m_is_skip_by_video = true;

    public int CurrLevel { get; set; }

    public bool isBan()
    {
        return m_is_star_quota;
    }

    public bool isBanRewardedVideo()
    {
        return !m_is_skip_by_video;
    }
}
