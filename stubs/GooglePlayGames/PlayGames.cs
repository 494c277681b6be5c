// Stand-in for GooglePlayGames (PlayGamesPlatform, PlayGamesClientConfiguration), GooglePlayGames.BasicApi
// (DataSource) and GooglePlayGames.BasicApi.SavedGame (ISavedGameClient, ISavedGameMetadata,
// SavedGameRequestStatus, ConflictResolutionStrategy, SavedGameMetadataUpdate). Sign-in succeeds at once
// for a local player; saved games are files in PlayGamesPlatform.SavedGamesFolder on this machine.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        ReadCacheOrNetwork,
        ReadNetworkOnly
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus
    {
        Success = 1,
        TimeoutError = -1,
        InternalError = -2,
        AuthenticationError = -3,
        BadInputError = -4
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime,
        UseOriginal,
        UseUnmerged,
        UseManual,
        UseLastKnownGood,
        UseMostRecentlySaved
    }

    public interface ISavedGameMetadata
    {
        bool IsOpen { get; }
        string Filename { get; }
        string Description { get; }
        TimeSpan TotalTimePlayed { get; }
        DateTime LastModifiedTimestamp { get; }
    }

    public struct SavedGameMetadataUpdate
    {
        public string UpdatedDescription { get; private set; }
        public TimeSpan? UpdatedPlayedTime { get; private set; }

        public struct Builder
        {
            private string m_description;
            private TimeSpan? m_playedTime;

            public Builder WithUpdatedDescription(string description)
            {
                m_description = description;
                return this;
            }

            public Builder WithUpdatedPlayedTime(TimeSpan playedTime)
            {
                m_playedTime = playedTime;
                return this;
            }

            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate { UpdatedDescription = m_description, UpdatedPlayedTime = m_playedTime };
            }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }
}

namespace GooglePlayGames
{
    public class PlayGamesClientConfiguration
    {
        public static readonly PlayGamesClientConfiguration DefaultConfiguration = new Builder().Build();

        public bool EnableSavedGames { get; private set; }

        public class Builder
        {
            private bool m_savedGames;

            public Builder EnableSavedGames()
            {
                m_savedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration { EnableSavedGames = m_savedGames };
            }
        }
    }

    /// <summary>The local player: Authenticate always succeeds.</summary>
    public class PlayGamesLocalUser : ILocalUser
    {
        public string userName { get { return "Local Player"; } }
        public string id { get { return "local_player"; } }
        public bool authenticated { get; internal set; }

        public void Authenticate(Action<bool> callback)
        {
            PlayGamesPlatform.Instance.Authenticate(this, callback);
        }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform s_instance;
        private readonly PlayGamesLocalUser m_localUser = new PlayGamesLocalUser();
        private PlayGamesClientConfiguration m_config = PlayGamesClientConfiguration.DefaultConfiguration;

        /// <summary>Stand-in only: the folder holding the saved games (settable, e.g. by tests).</summary>
        public static string SavedGamesFolder = Path.Combine(Path.GetTempPath(), "game-saved-games");

        public static bool DebugLogEnabled;

        public static PlayGamesPlatform Instance
        {
            get { return s_instance ?? (s_instance = new PlayGamesPlatform()); }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Instance.m_config = configuration;
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        /// <summary>Stand-in only: a fresh, signed-out platform (test isolation); the folder is kept.</summary>
        public static void ResetForTest()
        {
            s_instance = null;
            Social.Active = null;
        }

        public ILocalUser localUser { get { return m_localUser; } }

        public bool IsAuthenticated() { return m_localUser.authenticated; }

        public void Authenticate(ILocalUser user, Action<bool> callback)
        {
            m_localUser.authenticated = true;
            callback?.Invoke(true);
        }

        public void SignOut()
        {
            m_localUser.authenticated = false;
        }

        /// <summary>Null unless saved games were enabled in the configuration.</summary>
        public ISavedGameClient SavedGame
        {
            get { return m_config.EnableSavedGames ? new FileSavedGameClient(this) : null; }
        }

        private class Metadata : ISavedGameMetadata
        {
            public bool IsOpen { get; set; }
            public string Filename { get; set; }
            public string Description { get; set; }
            public TimeSpan TotalTimePlayed { get; set; }
            public DateTime LastModifiedTimestamp { get; set; }
        }

        /// <summary>A saved game is &lt;folder&gt;/&lt;name&gt;.bin (data) and &lt;name&gt;.txt (description).</summary>
        private class FileSavedGameClient : ISavedGameClient
        {
            private readonly PlayGamesPlatform m_platform;

            public FileSavedGameClient(PlayGamesPlatform platform) { m_platform = platform; }

            private static string DataPath(string filename) { return Path.Combine(SavedGamesFolder, filename + ".bin"); }

            private bool Valid(ISavedGameMetadata meta)
            {
                return meta is Metadata && meta.IsOpen && !string.IsNullOrEmpty(meta.Filename);
            }

            public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
                Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
            {
                if (!m_platform.IsAuthenticated())
                {
                    completedCallback(SavedGameRequestStatus.AuthenticationError, null);
                    return;
                }
                if (string.IsNullOrEmpty(filename) || filename.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                {
                    completedCallback(SavedGameRequestStatus.BadInputError, null);
                    return;
                }
                var meta = new Metadata { IsOpen = true, Filename = filename };
                string data = DataPath(filename);
                if (File.Exists(data))
                {
                    meta.LastModifiedTimestamp = File.GetLastWriteTime(data);
                    string desc = Path.ChangeExtension(data, ".txt");
                    meta.Description = File.Exists(desc) ? File.ReadAllText(desc) : "";
                }
                completedCallback(SavedGameRequestStatus.Success, meta);
            }

            public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
            {
                if (!Valid(metadata))
                {
                    completedCallback(SavedGameRequestStatus.BadInputError, null);
                    return;
                }
                string data = DataPath(metadata.Filename);
                completedCallback(SavedGameRequestStatus.Success, File.Exists(data) ? File.ReadAllBytes(data) : new byte[0]);
            }

            public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
                Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
            {
                if (!Valid(metadata) || updatedBinaryData == null)
                {
                    callback(SavedGameRequestStatus.BadInputError, null);
                    return;
                }
                Directory.CreateDirectory(SavedGamesFolder);
                string data = DataPath(metadata.Filename);
                File.WriteAllBytes(data, updatedBinaryData);
                var meta = (Metadata)metadata;
                if (updateForMetadata.UpdatedDescription != null)
                {
                    File.WriteAllText(Path.ChangeExtension(data, ".txt"), updateForMetadata.UpdatedDescription);
                    meta.Description = updateForMetadata.UpdatedDescription;
                }
                if (updateForMetadata.UpdatedPlayedTime.HasValue)
                {
                    meta.TotalTimePlayed = updateForMetadata.UpdatedPlayedTime.Value;
                }
                meta.LastModifiedTimestamp = File.GetLastWriteTime(data);
                meta.IsOpen = false;
                Debug.Log("[PlayGames] saved game " + metadata.Filename + " written (" + updatedBinaryData.Length + " bytes)");
                callback(SavedGameRequestStatus.Success, meta);
            }
        }
    }
}
