// Stand-in for the Google Play plug-in's GP_SnapshotConflict: the kept snapshot and the one in
// conflict with it; Resolve keeps the chosen one and reports it as loaded.
public class GP_SnapshotConflict
{
    public GP_Snapshot Snapshot { get; private set; }
    public GP_Snapshot ConflictingSnapshot { get; private set; }

    public GP_SnapshotConflict(GP_Snapshot snapshot, GP_Snapshot conflictingSnapshot)
    {
        Snapshot = snapshot;
        ConflictingSnapshot = conflictingSnapshot;
    }

    public void Resolve(GP_Snapshot snapshot)
    {
        GooglePlaySavedGamesManager.Instance.ResolveConflict(Snapshot.meta.Title, snapshot);
    }
}
