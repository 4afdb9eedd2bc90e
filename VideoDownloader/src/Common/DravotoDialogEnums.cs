namespace VideoDownloader.Common
{
    /// <summary>The button a dialog was closed with.</summary>
    public enum DravotoDialogResult
    {
        none,
        Ok,
        Yes,
        No,
        Cancel
    }

    /// <summary>The icon a dialog shows.</summary>
    public enum DravotoDialogIcon
    {
        none,
        Information,
        Warning,
        Confirm,
        Success
    }

    /// <summary>The buttons a dialog offers.</summary>
    public enum DravotoDialogButton
    {
        OK,
        Cancel,
        OK_Cancel,
        Yes_No,
        Yes_No_Cancel
    }
}
