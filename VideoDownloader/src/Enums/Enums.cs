using VideoDownloader.Model;

namespace VideoDownloader.Enums
{
    /// <summary>What a popup tells; its description is the popup's header.</summary>
    public enum PopupMessageType
    {
        [LocalizableDescription("PopupHeaderDownloadCompleted")]
        TaskCompleted,
        [LocalizableDescription("PopupHeaderAllDownloadsCompleted")]
        AllCompleted,
        [LocalizableDescription("PopupHeaderDownloadError")]
        DownloadError,
        [LocalizableDescription("PopupHeaderConversionError")]
        ConversionError
    }

    /// <summary>How long ago a history item was downloaded.</summary>
    public enum AgeClass
    {
        Unknown,
        Today,
        Yesterday,
        ThisWeek,
        MonthesEarly,
        Earliest
    }

    public enum FreeSpaceCheckingResult
    {
        EnoughFreeSpace,
        NoFreeSpaceOnOutputPath,
        NoFreeSpaceOnTempPath
    }

    /// <summary>Where the opening of a pasted link stands.</summary>
    public enum ParsingState
    {
        Opening,
        Detecting,
        Completed,
        CaptureError,
        Error,
        Stopped
    }
}
