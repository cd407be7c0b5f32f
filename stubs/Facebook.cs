// Stand-in for the Facebook SDK for Unity (Facebook.Unity): no network; Init initialises it and a login
// after Init always succeeds.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn { get; private set; }

        public static void Init()
        {
            IsInitialized = true;
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action callback)
        {
            IsLoggedIn = IsInitialized;
            callback();
        }
    }
}
