// Stand-in for the Google Play Games plug-in (GooglePlayGames.PlayGamesPlatform), the sign-in,
// leaderboard and achievements service: once activated, sign-in succeeds; reported achievements and
// scores are kept, and the two screens print them. No network.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public sealed class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance { get; private set; } = new PlayGamesPlatform();

        bool m_signed_in;
        // what was reported, by achievement and by leaderboard
        readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        public static void Activate() { Social.Active = Instance; }

        internal static void Reset() { Instance = new PlayGamesPlatform(); }

        public ILocalUser localUser { get { return this; } }

        /// <summary>
        /// Sign-in here always succeeds and calls back before returning; the real plug-in signs in
        /// through Google Play services, can fail, and answers later.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            m_signed_in = true;
            Host.Print("signed in to Google Play Games");
            callback(true);
        }

        public void SignOut() { m_signed_in = false; }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (m_signed_in)
            {
                achievements[achievementID] = progress;
                Host.Print("achievement reported: " + achievementID + " " + progress + "%");
            }
            callback(m_signed_in);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (m_signed_in)
            {
                scores[board] = score;
                Host.Print("score reported: " + score + " to " + board);
            }
            callback(m_signed_in);
        }

        public void ShowAchievementsUI()
        {
            Host.Print("achievements screen: " + (achievements.Count == 0 ? "none yet" : string.Join(", ", achievements.Keys)));
        }

        public void ShowLeaderboardUI()
        {
            List<string> rows = new List<string>();
            foreach (KeyValuePair<string, long> pair in scores)
            {
                rows.Add(pair.Key + " " + pair.Value);
            }
            Host.Print("leaderboard screen: " + (rows.Count == 0 ? "no scores yet" : string.Join(", ", rows)));
        }
    }
}
