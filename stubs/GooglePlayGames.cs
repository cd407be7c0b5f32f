// Stand-in for Google Play Games services (GooglePlayGames): sign-in always succeeds; reported scores are kept
// for this run and printed when a leaderboard is shown.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        private static readonly PlayGamesPlatform instance = new PlayGamesPlatform();
        private readonly Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();

        /// <summary>
        /// Setting DebugLogEnabled has no effect in this stub, whereas in the Google Play Games
        /// plug-in it turns the plug-in's debug logging on or off.
        /// </summary>
        public static bool DebugLogEnabled { get; set; }

        public static void Activate()
        {
            Social.Active = instance;
        }

        public ILocalUser localUser
        {
            get { return this; }
        }

        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated)
            {
                if (!scores.ContainsKey(board))
                {
                    scores[board] = new List<long>();
                }
                scores[board].Add(score);
            }
            callback(authenticated);
        }

        public void ShowLeaderboardUI(string board)
        {
            List<long> reported;
            scores.TryGetValue(board, out reported);
            Console.WriteLine("Leaderboard " + board + ": " + (reported == null ? "no scores" : string.Join(", ", reported)));
        }
    }
}
