// Stand-in for the Google Play plug-in's GP_Snapshot and GP_SnapshotMeta: a saved game's data and
// its meta (title, description, cover image url, last modified time in ms since 1970).
using System.Text;

public class GP_SnapshotMeta
{
    public string Title;
    public string Description;
    public string CoverImageUrl;
    public long LastModifiedTimestamp;
}

public class GP_Snapshot
{
    public GP_SnapshotMeta meta;
    public byte[] bytes;

    public GP_Snapshot(string title, string description, byte[] data, long lastModifiedTimestamp)
    {
        meta = new GP_SnapshotMeta();
        meta.Title = title;
        meta.Description = description;
        meta.CoverImageUrl = string.Empty;
        meta.LastModifiedTimestamp = lastModifiedTimestamp;
        bytes = data;
    }

    public string stringData
    {
        get { return Encoding.UTF8.GetString(bytes); }
    }
}
