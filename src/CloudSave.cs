/*
 * Keeps a string-to-string property map in step with one Google Play Games saved game. Connect
 * signs the user in, and Save and Load both go through OpenSave, which opens the saved game with
 * automatic conflict resolution. The open callback then either writes the JSON-encoded, compressed
 * dictionary or reads it and decodes it into Properties. One TaskCompletionSource, m_savingTask,
 * carries the result from the callback chain back to the awaiting caller, while isSaving and
 * m_savingProperties carry the mode and the data across callbacks. Only one request runs at a
 * time, and a call made while another is pending returns false at once.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using System.Collections.Generic;
using System;
using Tiny;

public class CloudSave : MonoBehaviour
{
    /// <summary>
    /// Set by the first CloudSave to wake; any later copy removes itself in Awake before touching
    /// the platform.
    /// </summary>
    public static CloudSave Instance { get; private set; }
    /// <summary>
    /// Last known save contents, read through GetInt and GetString and replaced wholesale after a
    /// successful read or commit.
    /// </summary>
    public Dictionary<string, string> Properties { get; private set; } = new Dictionary<string, string>();

    /// <summary>
    /// Chooses in SaveGameOpened between committing and reading; it is only assigned when an open
    /// request is actually sent.
    /// </summary>
    private bool isSaving = false;
    /// <summary>
    /// Completed by whichever callback ends the current request; while it is incomplete, OpenSave
    /// refuses new requests.
    /// </summary>
    private TaskCompletionSource<bool> m_savingTask;
    private Dictionary<string, string> m_savingProperties;

    private void Awake()
    {
        if (Instance)
        {
            // Destroy(this) removes only this component, so a duplicate's GameObject stays in the
            // scene without a CloudSave.
            Destroy(this);
            return;
        }
        Instance = this;

        AwakeOnce();
    }

    private void AwakeOnce()
    {
        // The configuration enabling saved games is installed before Activate, so the saved-game
        // client exists once any Connect, Save or Load runs.
        DontDestroyOnLoad(this);
        
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .EnableSavedGames()
            .Build();

        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
    }

    public async Task<bool> Connect()
    {
        Debug.Log("SaveGame Connect");

        // A signed-in user skips authentication, so calling Connect repeatedly is cheap.
        if (Social.localUser.authenticated)
        {
            Debug.Log("SaveGame Already Connected");
            return true;
        }
        // Authenticate reports through a callback; completing this source from it turns the result
        // into an awaitable bool.
        var tsc = new TaskCompletionSource<bool>();
        Social.localUser.Authenticate(success => 
        {
            Debug.Log("SaveGame Connect " + success.ToString());
            tsc.SetResult(success);
        });
        return await tsc.Task;
    }

    public async Task<bool> Save(Dictionary<string, string> savingProperties)
    {
        return await OpenSave(true, savingProperties);
    }

    public async Task<bool> Load()
    {
        Debug.Log("SaveGame Loading");
        return await OpenSave(false);
    }

    public int GetInt(string key, int defVal)
    {
        string val;
        // A missing key and text that is not an integer both give defVal; for example "12" returns
        // 12 and "abc" returns the default.
        if (Properties.TryGetValue(key, out val) && int.TryParse(Properties[key], out int result))
        {
            return result;
        }
        return defVal;
    }

    public string GetString(string key, string defVal)
    {
        string val = null;
        Properties.TryGetValue(key, out val);
        // A key stored with a null value also falls back to defVal.
        return val ?? defVal;
    }

    public string GetSaveString(Dictionary<string, string> savingProperties)
    {
        // This JSON text is what SaveGameOpened compresses and commits, and what LoadSaveString
        // decodes after a read.
        return Json.Encode(savingProperties, true);
    }

    private void LoadSaveString(string saveString)
    {
        // If decoding yields null, Properties ends up empty rather than keeping earlier values.
        var properties = Json.Decode<Dictionary<string, string>>(saveString);
        Properties.Clear();
        if (properties != null)
        {
            foreach (var item in properties)
            {
                Properties.Add(item.Key, item.Value);
            }
        }
    }

    private async Task<bool> OpenSave(bool saving, Dictionary<string, string> savingProperties = null)
    {
        // A pending request wins; the new caller gets false and its properties are not stored.
        if (m_savingTask != null && !m_savingTask.Task.IsCompleted)
        {
            Debug.Log("SaveGame task is not compeleted!");
            return false;
        }

        // Stored in a field because the open, commit and read callbacks receive no caller data.
        m_savingProperties = savingProperties;

        var tsc = new TaskCompletionSource<bool>();
        m_savingTask = tsc;

        Debug.Log("Open Save");
        if (Social.localUser.authenticated)
        {
            // Conflicting versions are settled by keeping the one with the longest playtime, and
            // data may come from the local cache before the network.
            isSaving = saving;
            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(
                "TinyAvengersSave",
                DataSource.ReadCacheOrNetwork,
                ConflictResolutionStrategy.UseLongestPlaytime,
                SaveGameOpened);
        }
        else
        {
            // A user who is not signed in fails at once; no sign-in is attempted, so Connect must
            // succeed first.
            tsc.SetResult(false);
        }
        return await tsc.Task;
    }

    private void SaveGameOpened(SavedGameRequestStatus status, ISavedGameMetadata meta)
    {
        Debug.Log("SaveGameOpened");
        if (status == SavedGameRequestStatus.Success)
        {
            if (isSaving)
            {
                Debug.Log("SaveGame Writting");

                var saveString = GetSaveString(m_savingProperties);
                // Saved bytes are compressed JSON; SaveRead reverses this with UncompressString,
                // so the two calls must stay paired.
                var dataToWrite = Compressor.CompressString(saveString);
                // The description records the device's local time of the commit.
                var updatedMetaData = new SavedGameMetadataUpdate.Builder()
                    .WithUpdatedDescription("Saved at:" + DateTime.Now.ToString())
                    .Build();
                ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(meta, updatedMetaData, dataToWrite, SaveUpdated);
            }
            else
            {
                Debug.Log("SaveGame Reading");
                ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(meta, SaveRead);
            }
        }
        else
        {
            Debug.Log("SaveGame " + status.ToString());
            // A failed open ends the request with false, and nothing is read or written.
            m_savingTask.SetResult(false);
        }
    }

    private void SaveRead(SavedGameRequestStatus status, byte[] data)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            // On success, the decompressed text replaces Properties before the awaiting Load sees
            // true.
            var saveString = Compressor.UncompressString(data);
            Debug.Log(saveString);
            LoadSaveString(saveString);
            m_savingTask.SetResult(true);
        }
        else
        {
            m_savingTask.SetResult(false);
        }
    }

    private void SaveUpdated(SavedGameRequestStatus status, ISavedGameMetadata meta)
    {
        // Properties is replaced with what was written only when the commit succeeded, and the
        // task reports whether it did.
        bool success = status == SavedGameRequestStatus.Success;
        if (success)
        {
            UpdateProperties(m_savingProperties);
        }
        m_savingTask.SetResult(success);
    }

    /// <summary>
    /// Copies entries one by one, so later edits to the caller's dictionary do not change
    /// Properties.
    /// </summary>
    private void UpdateProperties(Dictionary<string, string> savingProperties)
    {
        Properties.Clear();
        foreach (var item in savingProperties)
        {
            Properties.Add(item.Key, item.Value);
        }
    }
}
