/*
 * Activates the Google Play Games platform and signs in the local user on Start, storing the
 * result. Calls for achievements, scores and the UI return at once until sign-in has succeeded.
 * Disabling the object signs the user out.
 */
using UnityEngine;

public class GPS_manager : Singleton<GPS_manager>
{
    bool m_is_success_authenticate = false;

    // Start is called before the first frame update
    void Start()
    {
        // Activate the Google Play Games platform
        GooglePlayGames.PlayGamesPlatform.Activate();

        // The callback comes back later; until it does, the flag stays false and every report or
        // UI call is skipped.
        Social.localUser.Authenticate((bool success) =>
        {
            // handle success or failure
            m_is_success_authenticate = success;
        });
    }

    public bool IsSuccessAuthenticate
    {
        get
        {
            return m_is_success_authenticate;
        }
    }


    private void OnDisable()
    {
        GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
    }

    public void getTheAchiv(string id)
    {
        if (!IsSuccessAuthenticate)
        {
            return;
        }

        // Reporting 100 percent completes the achievement in a single call.
        Social.ReportProgress(id, 100.0f, (bool success) => {
            // handle success or failure
        });
    }

    public void SetScore(int score, string id)
    {
        if (!IsSuccessAuthenticate)
        {
            return;
        }

        Social.ReportScore(score, id, (bool success) => {
            // handle success or failure
        });

    }

    public void ShowAchievement()
    {
        if (!IsSuccessAuthenticate)
        {
            return;
        }

        Social.ShowAchievementsUI();
    }

    public void ShowLeaderboard()
    {
        if (!IsSuccessAuthenticate)
        {
            return;
        }

        Social.ShowLeaderboardUI();
    }

}
