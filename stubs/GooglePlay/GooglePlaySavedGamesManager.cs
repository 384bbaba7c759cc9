// Stand-in for the Google Play plug-in's GooglePlaySavedGamesManager: saved games are kept in
// memory, so an upload can be downloaded again. As with the plug-in, every result is raised on a
// following frame, not inside the call. A test may put a conflicting snapshot for a name
// (PutConflictingSnapshot); loading that name then raises ActionConflict until it is resolved. A
// test may also make the service unreachable (TestAvailable): listing and saving then fail.
using System;
using System.Collections;
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

public class GooglePlaySavedGamesManager : Singleton<GooglePlaySavedGamesManager>
{
    public static event Action<GooglePlayResult> ActionAvailableGameSavesLoaded;
    public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult;
    public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded;
    public static event Action<GP_SnapshotConflict> ActionConflict;

    private readonly List<GP_Snapshot> snapshots = new List<GP_Snapshot>();
    private readonly Dictionary<string, GP_Snapshot> conflicts = new Dictionary<string, GP_Snapshot>();
    private List<GP_SnapshotMeta> availableGameSaves = new List<GP_SnapshotMeta>();

    /// <summary>Test hook: false makes listing and saving fail, as with no network.</summary>
    public static bool TestAvailable = true;

    /// <summary>
    /// The meta of every kept snapshot as of the last LoadAvailableSavedGames result.
    /// </summary>
    public List<GP_SnapshotMeta> AvailableGameSaves
    {
        get { return availableGameSaves; }
    }

    public void LoadAvailableSavedGames()
    {
        RaiseLater(() =>
        {
            if (TestAvailable)
            {
                availableGameSaves = new List<GP_SnapshotMeta>();
                foreach (GP_Snapshot snapshot in snapshots)
                {
                    availableGameSaves.Add(snapshot.meta);
                }
            }

            if (ActionAvailableGameSavesLoaded != null)
            {
                ActionAvailableGameSavesLoaded(new GooglePlayResult(TestAvailable, TestAvailable ? "Success" : "Network error"));
            }
        });
    }

    public void CreateNewSnapshot(string name, string description, Texture2D coverImage, byte[] data, long playedTime)
    {
        GP_Snapshot snapshot = new GP_Snapshot(name, description, data, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
        RaiseLater(() =>
        {
            if (TestAvailable)
            {
                Keep(snapshot);
            }

            if (ActionGameSaveResult != null)
            {
                ActionGameSaveResult(TestAvailable ? new GP_SpanshotLoadResult(true, "Success", snapshot) : new GP_SpanshotLoadResult(false, "Network error", null));
            }
        });
    }

    public void LoadSpanshotByName(string name)
    {
        RaiseLater(() =>
        {
            GP_Snapshot snapshot = Find(name);
            GP_Snapshot conflicting;
            if (snapshot != null && conflicts.TryGetValue(name, out conflicting))
            {
                if (ActionConflict != null)
                {
                    ActionConflict(new GP_SnapshotConflict(snapshot, conflicting));
                }
                return;
            }

            GP_SpanshotLoadResult result = snapshot != null
                ? new GP_SpanshotLoadResult(true, "Success", snapshot)
                : new GP_SpanshotLoadResult(false, "No saved game named " + name, null);
            if (ActionGameSaveLoaded != null)
            {
                ActionGameSaveLoaded(result);
            }
        });
    }

    /// <summary>
    /// Test hook: from now on, loading the snapshot of this name finds this one in conflict with
    /// the kept one, until the conflict is resolved.
    /// </summary>
    public void PutConflictingSnapshot(string name, string description, byte[] data, long lastModifiedTimestamp)
    {
        conflicts[name] = new GP_Snapshot(name, description, data, lastModifiedTimestamp);
    }

    internal void ResolveConflict(string name, GP_Snapshot chosen)
    {
        conflicts.Remove(name);
        Keep(chosen);
        RaiseLater(() =>
        {
            if (ActionGameSaveLoaded != null)
            {
                ActionGameSaveLoaded(new GP_SpanshotLoadResult(true, "Success", chosen));
            }
        });
    }

    private GP_Snapshot Find(string name)
    {
        return snapshots.Find(s => s.meta.Title == name);
    }

    private void Keep(GP_Snapshot snapshot)
    {
        int index = snapshots.FindIndex(s => s.meta.Title == snapshot.meta.Title);
        if (index >= 0)
        {
            snapshots[index] = snapshot;
        }
        else
        {
            snapshots.Add(snapshot);
        }
    }

    private void RaiseLater(Action raise)
    {
        StartCoroutine(RaiseNextFrame(raise));
    }

    private IEnumerator RaiseNextFrame(Action raise)
    {
        yield return null;
        raise();
    }
}
