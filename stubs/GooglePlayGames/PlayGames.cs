// Stand-in for GooglePlayGames (PlayGamesPlatform, PlayGamesClientConfiguration), GooglePlayGames.BasicApi
// (DataSource) and GooglePlayGames.BasicApi.SavedGame (ISavedGameClient, ISavedGameMetadata, statuses,
// SavedGameMetadataUpdate). Sign-in succeeds at once for a local player; a saved game is the file
// <PlayGamesPlatform.SavedGamesFolder>/<name>.bin, its description <name>.txt (default folder:
// Application.persistentDataPath/SavedGames).
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus { Success = 1, AuthenticationError = -3, BadInputError = -4 }

    public enum ConflictResolutionStrategy { UseLongestPlaytime }

    public interface ISavedGameMetadata
    {
        bool IsOpen { get; }
        string Filename { get; }
    }

    public struct SavedGameMetadataUpdate
    {
        public string UpdatedDescription { get; private set; }

        public struct Builder
        {
            string m_description;
            public Builder WithUpdatedDescription(string description) { m_description = description; return this; }
            public SavedGameMetadataUpdate Build() => new SavedGameMetadataUpdate { UpdatedDescription = m_description };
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
        public bool SavedGamesEnabled { get; private set; }

        public class Builder
        {
            bool m_savedGames;
            public Builder EnableSavedGames() { m_savedGames = true; return this; }
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration { SavedGamesEnabled = m_savedGames };
        }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            // Sign-in always succeeds in this stub and reports true at once, where the real Play
            // Games sign-in can fail and report false.
            authenticated = true;
            callback?.Invoke(true);
        }
    }

    /// <summary>Signed out again, and reconfigured, by EngineLoop.Reset; the folder and its files stay.</summary>
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform s_instance;
        static string s_folder;
        readonly PlayGamesLocalUser m_localUser = new PlayGamesLocalUser();
        PlayGamesClientConfiguration m_config;

        static PlayGamesPlatform() { EngineLoop.OnReset += () => { s_instance = null; Social.Active = null; }; }

        /// <summary>Stand-in only: the folder holding the saved games (settable, e.g. by tests).</summary>
        public static string SavedGamesFolder
        {
            get => s_folder ?? Path.Combine(Application.persistentDataPath, "SavedGames");
            set => s_folder = value;
        }

        public static PlayGamesPlatform Instance => s_instance ??= new PlayGamesPlatform();
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance.m_config = configuration;

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => m_localUser;

        /// <summary>Null unless saved games were enabled in the configuration.</summary>
        public ISavedGameClient SavedGame => m_config != null && m_config.SavedGamesEnabled ? new FileClient(m_localUser) : null;

        class Metadata : ISavedGameMetadata
        {
            public bool IsOpen { get; set; }
            public string Filename { get; set; }
        }

        class FileClient : ISavedGameClient
        {
            readonly ILocalUser m_user;
            public FileClient(ILocalUser user) { m_user = user; }

            static string DataPath(string filename) => Path.Combine(SavedGamesFolder, filename + ".bin");
            static bool Valid(ISavedGameMetadata meta) => meta is Metadata && meta.IsOpen;

            public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
                Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
            {
                // The data source and conflict strategy are ignored here, and the callback runs
                // before this method returns; the real client uses both and answers
                // asynchronously.
                if (!m_user.authenticated) { completedCallback(SavedGameRequestStatus.AuthenticationError, null); return; }
                if (string.IsNullOrEmpty(filename) || filename.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                {
                    completedCallback(SavedGameRequestStatus.BadInputError, null);
                    return;
                }
                completedCallback(SavedGameRequestStatus.Success, new Metadata { IsOpen = true, Filename = filename });
            }

            public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
            {
                if (!Valid(metadata)) { completedCallback(SavedGameRequestStatus.BadInputError, null); return; }
                string data = DataPath(metadata.Filename);
                completedCallback(SavedGameRequestStatus.Success, File.Exists(data) ? File.ReadAllBytes(data) : new byte[0]);
            }

            public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
                Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
            {
                if (!Valid(metadata) || updatedBinaryData == null) { callback(SavedGameRequestStatus.BadInputError, null); return; }
                Directory.CreateDirectory(SavedGamesFolder);
                var meta = (Metadata)metadata;
                string data = DataPath(meta.Filename);
                // The save goes to a local file, overwriting any earlier one, rather than to the
                // player's cloud storage as in the real client.
                File.WriteAllBytes(data, updatedBinaryData);
                if (updateForMetadata.UpdatedDescription != null)
                {
                    File.WriteAllText(Path.ChangeExtension(data, ".txt"), updateForMetadata.UpdatedDescription);
                }
                meta.IsOpen = false;
                Debug.Log("[PlayGames] saved game " + meta.Filename + " written (" + updatedBinaryData.Length + " bytes)");
                callback(SavedGameRequestStatus.Success, meta);
            }
        }
    }
}
