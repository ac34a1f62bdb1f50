// Stand-in for Steamworks.NET and its SteamManager: Steam is a platform service and is not rebuilt here.
// Steam counts as initialized; achievements live in memory for the session; the persona name comes from
// the STEAM_PERSONA_NAME environment variable ("Player" when unset).
using System;
using System.Collections.Generic;

public static class SteamManager
{
    public static bool Initialized => true;
}

namespace Steamworks
{
    [Serializable]
    public struct CSteamID : IEquatable<CSteamID>
    {
        public ulong m_SteamID;

        public CSteamID(ulong id)
        {
            m_SteamID = id;
        }

        public bool Equals(CSteamID other) => m_SteamID == other.m_SteamID;
        public override bool Equals(object obj) => obj is CSteamID other && Equals(other);
        public override int GetHashCode() => m_SteamID.GetHashCode();
        public override string ToString() => m_SteamID.ToString();
    }

    public static class SteamFriends
    {
        public static string GetPersonaName()
        {
            string name = Environment.GetEnvironmentVariable("STEAM_PERSONA_NAME");
            return string.IsNullOrEmpty(name) ? "Player" : name;
        }
    }

    public static class SteamUser
    {
        /// <summary>An individual-account id whose account number is a stable hash (FNV-1a) of the persona name.</summary>
        public static CSteamID GetSteamID()
        {
            uint hash = 2166136261;
            foreach (char c in SteamFriends.GetPersonaName())
            {
                hash = (hash ^ c) * 16777619;
            }

            return new CSteamID(76561197960265728UL + hash);
        }
    }

    public static class SteamUserStats
    {
        static bool statsReceived;
        static readonly HashSet<string> achieved = new HashSet<string>();

        public static bool RequestCurrentStats()
        {
            statsReceived = true;
            return true;
        }

        /// <summary>False (and achieved false) until RequestCurrentStats has been called.</summary>
        public static bool GetAchievement(string name, out bool pbAchieved)
        {
            pbAchieved = statsReceived && achieved.Contains(name);
            return statsReceived;
        }

        public static bool SetAchievement(string name)
        {
            if (!statsReceived)
            {
                return false;
            }

            achieved.Add(name);
            return true;
        }

        /// <summary>The achievements set this session, in name order.</summary>
        public static IEnumerable<string> Achieved => new SortedSet<string>(achieved);

        /// <summary>Nothing to upload: achievements stay in memory.</summary>
        public static bool StoreStats()
        {
            return statsReceived;
        }
    }
}
