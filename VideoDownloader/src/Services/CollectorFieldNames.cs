/*
 * Defines one string key per collected field, covering session and program, system and browser,
 * quality, video count, URL and action fields.
 */
namespace VideoDownloader.Services
{
    /// <summary>
    /// The fields are static readonly rather than const, so their values are read at run time and
    /// can't be used as switch case labels or attribute arguments.
    /// </summary>
    public static class CollectorFieldNames
    {
        public static readonly string SessionID="SessionID";
        public static readonly string ProgramName = "ProgramName";
        public static readonly string Guid="Guid";
        public static readonly string ScreenResolution = "ScreenResolution";
        public static readonly string ProgramVersion = "ProgramVersion";
        /// <summary>
        /// Several values differ from their member names: OSVersion is "OperatingSystemVersion",
        /// IEVersion is "InternetExplorerVersion", CPU_Name is "CPUName", TotalRAM is "TotalRam"
        /// and IsGenuineWindows is "IsGenuine". Anything matching stored keys must use the value,
        /// not the member name.
        /// </summary>
        public static readonly string OSVersion = "OperatingSystemVersion";
        public static readonly string Is64BitOS = "Is64BitOS";
        public static readonly string IEVersion = "InternetExplorerVersion";
        public static readonly string FirefoxVersion = "FirefoxVersion";
        public static readonly string ChromeVersion = "ChromeVersion";
        public static readonly string CPU_Name = "CPUName";
        public static readonly string TotalRAM = "TotalRam";
        public static readonly string IsGenuineWindows = "IsGenuine";
        public static readonly string WindowsEdition = "WindowsEdition";
        public static readonly string ProxyEnable = "ProxyEnable";
        public static readonly string IsNewUser = "IsNewUser";
        public static readonly string DefaultQuality = "DefaultQuality";
        public static readonly string SelectedQuality = "SelectedQuality";
        public static readonly string QualityChanged = "QualityChanged";
        public static readonly string QualitiesCount = "QualitiesCount";
        public static readonly string AvailableYoutubeQualities = "AvailableYoutubeQualities";
        public static readonly string VideosCount = "VideosCount";
        public static readonly string SelectedVideosCount = "SelectedVideosCount";
        public static readonly string DownloadedVideosCount = "DownloadedVideosCount";
        public static readonly string Url = "Url";
        public static readonly string SiteID = "SiteID";
        public static readonly string UrlType = "UrlType";
        public static readonly string ButtonType = "ButtonType";
        public static readonly string VideoKeywords = "VideoKeywords";
        public static readonly string SelectedAction = "SelectedAction";
        public static readonly string Duration = "Duration";
        public static readonly string OneClickModeEnable = "OneClickModeEnable"; 
       

    }
}
