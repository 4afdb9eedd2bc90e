namespace VideoDownloader.Model
{
    /// <summary>The quality chosen for the videos of a playlist.</summary>
    public enum PlaylistQuality
    {
        FullHD,
        HD,
        Dvd,
        TV,
        Mobile
    }
}
