namespace VideoDownloader.Persistent
{
    /// <summary>An item that can be saved as an unfinished download at its queue position.</summary>
    public interface IPersistable
    {
        IPersistentTask CreatePersistentTask(int queuePosition);
    }
}
