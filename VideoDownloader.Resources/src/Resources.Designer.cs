namespace VideoDownloader.Resources {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    public class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoDownloader.Resources.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        public static System.Drawing.Bitmap _3gp_320x240 {
            get {
                object obj = ResourceManager.GetObject("_3gp_320x240", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap _56com {
            get {
                object obj = ResourceManager.GetObject("_56com", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap _break {
            get {
                object obj = ResourceManager.GetObject("_break", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string AboutFaceBookLink {
            get {
                return ResourceManager.GetString("AboutFaceBookLink", resourceCulture);
            }
        }
        public static string AboutMsgTextLinkError {
            get {
                return ResourceManager.GetString("AboutMsgTextLinkError", resourceCulture);
            }
        }
        public static string AboutMsgTextSupportError {
            get {
                return ResourceManager.GetString("AboutMsgTextSupportError", resourceCulture);
            }
        }
        public static string AboutMsgTitleLinkError {
            get {
                return ResourceManager.GetString("AboutMsgTitleLinkError", resourceCulture);
            }
        }
        public static string AboutMsgTitleSupportError {
            get {
                return ResourceManager.GetString("AboutMsgTitleSupportError", resourceCulture);
            }
        }
        public static string AboutTitle {
            get {
                return ResourceManager.GetString("AboutTitle", resourceCulture);
            }
        }
        public static string AboutTitleConfirmation {
            get {
                return ResourceManager.GetString("AboutTitleConfirmation", resourceCulture);
            }
        }
        public static string AboutTitleInformation {
            get {
                return ResourceManager.GetString("AboutTitleInformation", resourceCulture);
            }
        }
        public static string AboutTitleSuccess {
            get {
                return ResourceManager.GetString("AboutTitleSuccess", resourceCulture);
            }
        }
        public static string AboutTitleWarning {
            get {
                return ResourceManager.GetString("AboutTitleWarning", resourceCulture);
            }
        }
        public static string AboutTwitterLink {
            get {
                return ResourceManager.GetString("AboutTwitterLink", resourceCulture);
            }
        }
        public static string AboutVimeoLink {
            get {
                return ResourceManager.GetString("AboutVimeoLink", resourceCulture);
            }
        }
        public static string AboutYouTubeLink {
            get {
                return ResourceManager.GetString("AboutYouTubeLink", resourceCulture);
            }
        }
        public static string Account {
            get {
                return ResourceManager.GetString("Account", resourceCulture);
            }
        }
        public static string AddAudioDots {
            get {
                return ResourceManager.GetString("AddAudioDots", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap apple {
            get {
                object obj = ResourceManager.GetObject("apple", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap arrowdownload {
            get {
                object obj = ResourceManager.GetObject("arrowdownload", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap arrowsleft {
            get {
                object obj = ResourceManager.GetObject("arrowsleft", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap arrowsright {
            get {
                object obj = ResourceManager.GetObject("arrowsright", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap atom {
            get {
                object obj = ResourceManager.GetObject("atom", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap audio {
            get {
                object obj = ResourceManager.GetObject("audio", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string AudioLbl {
            get {
                return ResourceManager.GetString("AudioLbl", resourceCulture);
            }
        }
        public static string Auto {
            get {
                return ResourceManager.GetString("Auto", resourceCulture);
            }
        }
        public static string AutoTextChoose {
            get {
                return ResourceManager.GetString("AutoTextChoose", resourceCulture);
            }
        }
        public static string AutoTextSaveTo {
            get {
                return ResourceManager.GetString("AutoTextSaveTo", resourceCulture);
            }
        }
        public static string AutoTextThen {
            get {
                return ResourceManager.GetString("AutoTextThen", resourceCulture);
            }
        }
        public static string BDTooLong {
            get {
                return ResourceManager.GetString("BDTooLong", resourceCulture);
            }
        }
        public static string BtnAudio {
            get {
                return ResourceManager.GetString("BtnAudio", resourceCulture);
            }
        }
        public static string BtnBurn {
            get {
                return ResourceManager.GetString("BtnBurn", resourceCulture);
            }
        }
        public static string BtnEdit {
            get {
                return ResourceManager.GetString("BtnEdit", resourceCulture);
            }
        }
        public static string BtnInstall {
            get {
                return ResourceManager.GetString("BtnInstall", resourceCulture);
            }
        }
        public static string BtnLblShowNVideos {
            get {
                return ResourceManager.GetString("BtnLblShowNVideos", resourceCulture);
            }
        }
        public static string BurnedPercent {
            get {
                return ResourceManager.GetString("BurnedPercent", resourceCulture);
            }
        }
        public static string CalculatingFormatProperties {
            get {
                return ResourceManager.GetString("CalculatingFormatProperties", resourceCulture);
            }
        }
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap cancelsearch {
            get {
                object obj = ResourceManager.GetObject("cancelsearch", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string CapsLockIsTurnOn {
            get {
                return ResourceManager.GetString("CapsLockIsTurnOn", resourceCulture);
            }
        }
        public static string ChooseDVDFolder {
            get {
                return ResourceManager.GetString("ChooseDVDFolder", resourceCulture);
            }
        }
        public static string ChooseOutputFolder {
            get {
                return ResourceManager.GetString("ChooseOutputFolder", resourceCulture);
            }
        }
        public static string ChooseTempFolder {
            get {
                return ResourceManager.GetString("ChooseTempFolder", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap clock {
            get {
                object obj = ResourceManager.GetObject("clock", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap colbertnation {
            get {
                object obj = ResourceManager.GetObject("colbertnation", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap comedycentral {
            get {
                object obj = ResourceManager.GetObject("comedycentral", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap confirm {
            get {
                object obj = ResourceManager.GetObject("confirm", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string ConvertedPercent {
            get {
                return ResourceManager.GetString("ConvertedPercent", resourceCulture);
            }
        }
        public static string Custom {
            get {
                return ResourceManager.GetString("Custom", resourceCulture);
            }
        }
        public static string CustomPresetChoosIcon {
            get {
                return ResourceManager.GetString("CustomPresetChoosIcon", resourceCulture);
            }
        }
        public static string CustomPresetLblAudioCodec {
            get {
                return ResourceManager.GetString("CustomPresetLblAudioCodec", resourceCulture);
            }
        }
        public static string CustomPresetLblBitrate {
            get {
                return ResourceManager.GetString("CustomPresetLblBitrate", resourceCulture);
            }
        }
        public static string CustomPresetLblBitrateType {
            get {
                return ResourceManager.GetString("CustomPresetLblBitrateType", resourceCulture);
            }
        }
        public static string CustomPresetLblChannels {
            get {
                return ResourceManager.GetString("CustomPresetLblChannels", resourceCulture);
            }
        }
        public static string CustomPresetLblFrameRate {
            get {
                return ResourceManager.GetString("CustomPresetLblFrameRate", resourceCulture);
            }
        }
        public static string CustomPresetLblFrameSize {
            get {
                return ResourceManager.GetString("CustomPresetLblFrameSize", resourceCulture);
            }
        }
        public static string CustomPresetLblHeight {
            get {
                return ResourceManager.GetString("CustomPresetLblHeight", resourceCulture);
            }
        }
        public static string CustomPresetLblIcon {
            get {
                return ResourceManager.GetString("CustomPresetLblIcon", resourceCulture);
            }
        }
        public static string CustomPresetLblSampleRate {
            get {
                return ResourceManager.GetString("CustomPresetLblSampleRate", resourceCulture);
            }
        }
        public static string CustomPresetLblSampleSize {
            get {
                return ResourceManager.GetString("CustomPresetLblSampleSize", resourceCulture);
            }
        }
        public static string CustomPresetLblTitle {
            get {
                return ResourceManager.GetString("CustomPresetLblTitle", resourceCulture);
            }
        }
        public static string CustomPresetLblVideoCodec {
            get {
                return ResourceManager.GetString("CustomPresetLblVideoCodec", resourceCulture);
            }
        }
        public static string CustomPresetLblWidth {
            get {
                return ResourceManager.GetString("CustomPresetLblWidth", resourceCulture);
            }
        }
        public static string CustomPresetRbAudio {
            get {
                return ResourceManager.GetString("CustomPresetRbAudio", resourceCulture);
            }
        }
        public static string CustomPresetSizeUpTo {
            get {
                return ResourceManager.GetString("CustomPresetSizeUpTo", resourceCulture);
            }
        }
        public static string CustomPresetTitle {
            get {
                return ResourceManager.GetString("CustomPresetTitle", resourceCulture);
            }
        }
        public static string CustomPresetTxtMaxTitle {
            get {
                return ResourceManager.GetString("CustomPresetTxtMaxTitle", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap dailymotion {
            get {
                object obj = ResourceManager.GetObject("dailymotion", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap delete {
            get {
                object obj = ResourceManager.GetObject("delete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string DiscDetectingDots {
            get {
                return ResourceManager.GetString("DiscDetectingDots", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap duration {
            get {
                object obj = ResourceManager.GetObject("duration", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap dvd_quality {
            get {
                object obj = ResourceManager.GetObject("dvd_quality", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string DVDQuality {
            get {
                return ResourceManager.GetString("DVDQuality", resourceCulture);
            }
        }
        public static string DVDTitle {
            get {
                return ResourceManager.GetString("DVDTitle", resourceCulture);
            }
        }
        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        public static string ErasedPercent {
            get {
                return ResourceManager.GetString("ErasedPercent", resourceCulture);
            }
        }
        public static string ErrNoInternetConnection {
            get {
                return ResourceManager.GetString("ErrNoInternetConnection", resourceCulture);
            }
        }
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap error1 {
            get {
                object obj = ResourceManager.GetObject("error1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string Errors {
            get {
                return ResourceManager.GetString("Errors", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap facebook {
            get {
                object obj = ResourceManager.GetObject("facebook", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap facebook_comm {
            get {
                object obj = ResourceManager.GetObject("facebook_comm", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap facebookbig {
            get {
                object obj = ResourceManager.GetObject("facebookbig", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string FilterAllFiles {
            get {
                return ResourceManager.GetString("FilterAllFiles", resourceCulture);
            }
        }
        public static string FilterAllPhotoFiles {
            get {
                return ResourceManager.GetString("FilterAllPhotoFiles", resourceCulture);
            }
        }
        public static string FilterAllSupportedFiles {
            get {
                return ResourceManager.GetString("FilterAllSupportedFiles", resourceCulture);
            }
        }
        public static string FilterAudioFiles {
            get {
                return ResourceManager.GetString("FilterAudioFiles", resourceCulture);
            }
        }
        public static string FilterVideoFiles {
            get {
                return ResourceManager.GetString("FilterVideoFiles", resourceCulture);
            }
        }
        public static string FlashAllFilesInOneFolder {
            get {
                return ResourceManager.GetString("FlashAllFilesInOneFolder", resourceCulture);
            }
        }
        public static string FlashAllFilesInOneFolder1 {
            get {
                return ResourceManager.GetString("FlashAllFilesInOneFolder1", resourceCulture);
            }
        }
        public static string FlashStep1 {
            get {
                return ResourceManager.GetString("FlashStep1", resourceCulture);
            }
        }
        public static string FlashStep2 {
            get {
                return ResourceManager.GetString("FlashStep2", resourceCulture);
            }
        }
        public static string FlashStep3 {
            get {
                return ResourceManager.GetString("FlashStep3", resourceCulture);
            }
        }
        public static string FlashSWFAllFilesInOneFolder {
            get {
                return ResourceManager.GetString("FlashSWFAllFilesInOneFolder", resourceCulture);
            }
        }
        public static string FlashSWFAllFilesInOneFolder1 {
            get {
                return ResourceManager.GetString("FlashSWFAllFilesInOneFolder1", resourceCulture);
            }
        }
        public static string FlashSWFStep1 {
            get {
                return ResourceManager.GetString("FlashSWFStep1", resourceCulture);
            }
        }
        public static string FlashTitle {
            get {
                return ResourceManager.GetString("FlashTitle", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap folder {
            get {
                object obj = ResourceManager.GetObject("folder", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string FormSupFormatsLblAudio {
            get {
                return ResourceManager.GetString("FormSupFormatsLblAudio", resourceCulture);
            }
        }
        public static string FormSupFormatsLblPhoto {
            get {
                return ResourceManager.GetString("FormSupFormatsLblPhoto", resourceCulture);
            }
        }
        public static string FormSupFormatsLblVideo {
            get {
                return ResourceManager.GetString("FormSupFormatsLblVideo", resourceCulture);
            }
        }
        public static string FormSupportedFormatsTitle {
            get {
                return ResourceManager.GetString("FormSupportedFormatsTitle", resourceCulture);
            }
        }
        public static string FormSupportedSitesTitle {
            get {
                return ResourceManager.GetString("FormSupportedSitesTitle", resourceCulture);
            }
        }
        public static string Found {
            get {
                return ResourceManager.GetString("Found", resourceCulture);
            }
        }
        public static string FullHDQuality {
            get {
                return ResourceManager.GetString("FullHDQuality", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap globotv {
            get {
                object obj = ResourceManager.GetObject("globotv", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap google {
            get {
                object obj = ResourceManager.GetObject("google", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap greensquare {
            get {
                object obj = ResourceManager.GetObject("greensquare", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap hd_video_1080 {
            get {
                object obj = ResourceManager.GetObject("hd_video_1080", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap hd_video_720 {
            get {
                object obj = ResourceManager.GetObject("hd_video_720", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string HDQuality {
            get {
                return ResourceManager.GetString("HDQuality", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap himado {
            get {
                object obj = ResourceManager.GetObject("himado", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap howcast {
            get {
                object obj = ResourceManager.GetObject("howcast", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap hulu {
            get {
                object obj = ResourceManager.GetObject("hulu", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string InitializingDots {
            get {
                return ResourceManager.GetString("InitializingDots", resourceCulture);
            }
        }
        public static string Items {
            get {
                return ResourceManager.GetString("Items", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap jokes {
            get {
                object obj = ResourceManager.GetObject("jokes", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string LblBestQuality {
            get {
                return ResourceManager.GetString("LblBestQuality", resourceCulture);
            }
        }
        public static string LblCaptureErrorStartVideo {
            get {
                return ResourceManager.GetString("LblCaptureErrorStartVideo", resourceCulture);
            }
        }
        public static string LblCaptureWhatNeedToDo {
            get {
                return ResourceManager.GetString("LblCaptureWhatNeedToDo", resourceCulture);
            }
        }
        public static string LblConvertTo3GP {
            get {
                return ResourceManager.GetString("LblConvertTo3GP", resourceCulture);
            }
        }
        public static string LblConvertToAndroid {
            get {
                return ResourceManager.GetString("LblConvertToAndroid", resourceCulture);
            }
        }
        public static string LblConvertToApple {
            get {
                return ResourceManager.GetString("LblConvertToApple", resourceCulture);
            }
        }
        public static string LblConvertToAppleIPad {
            get {
                return ResourceManager.GetString("LblConvertToAppleIPad", resourceCulture);
            }
        }
        public static string LblConvertToAVI {
            get {
                return ResourceManager.GetString("LblConvertToAVI", resourceCulture);
            }
        }
        public static string LblConvertToMKV {
            get {
                return ResourceManager.GetString("LblConvertToMKV", resourceCulture);
            }
        }
        public static string LblConvertToMP3 {
            get {
                return ResourceManager.GetString("LblConvertToMP3", resourceCulture);
            }
        }
        public static string LblConvertToPSP {
            get {
                return ResourceManager.GetString("LblConvertToPSP", resourceCulture);
            }
        }
        public static string LblConvertToWMV {
            get {
                return ResourceManager.GetString("LblConvertToWMV", resourceCulture);
            }
        }
        public static string LblDownload {
            get {
                return ResourceManager.GetString("LblDownload", resourceCulture);
            }
        }
        public static string LblDownloadsCount {
            get {
                return ResourceManager.GetString("LblDownloadsCount", resourceCulture);
            }
        }
        public static string LblDownloadSpeed {
            get {
                return ResourceManager.GetString("LblDownloadSpeed", resourceCulture);
            }
        }
        public static string LblLimitations {
            get {
                return ResourceManager.GetString("LblLimitations", resourceCulture);
            }
        }
        public static string LblMinSize {
            get {
                return ResourceManager.GetString("LblMinSize", resourceCulture);
            }
        }
        public static string LblOneClickDownload {
            get {
                return ResourceManager.GetString("LblOneClickDownload", resourceCulture);
            }
        }
        public static string LblOptimalParameters {
            get {
                return ResourceManager.GetString("LblOptimalParameters", resourceCulture);
            }
        }
        public static string LblPlayVideoEnough {
            get {
                return ResourceManager.GetString("LblPlayVideoEnough", resourceCulture);
            }
        }
        public static string LblPlayVideoTryAgain {
            get {
                return ResourceManager.GetString("LblPlayVideoTryAgain", resourceCulture);
            }
        }
        public static string LblSimultDownloads {
            get {
                return ResourceManager.GetString("LblSimultDownloads", resourceCulture);
            }
        }
        public static string LblSpeed {
            get {
                return ResourceManager.GetString("LblSpeed", resourceCulture);
            }
        }
        public static string LblSpeedLimitCapture {
            get {
                return ResourceManager.GetString("LblSpeedLimitCapture", resourceCulture);
            }
        }
        public static string LblTimeDays {
            get {
                return ResourceManager.GetString("LblTimeDays", resourceCulture);
            }
        }
        public static string LblTimeHours {
            get {
                return ResourceManager.GetString("LblTimeHours", resourceCulture);
            }
        }
        public static string LblTimeMinutes {
            get {
                return ResourceManager.GetString("LblTimeMinutes", resourceCulture);
            }
        }
        public static string LblTimeSeconds {
            get {
                return ResourceManager.GetString("LblTimeSeconds", resourceCulture);
            }
        }
        public static string LblVideoNotFinished {
            get {
                return ResourceManager.GetString("LblVideoNotFinished", resourceCulture);
            }
        }
        public static string LblVideosNotFinished {
            get {
                return ResourceManager.GetString("LblVideosNotFinished", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap like {
            get {
                object obj = ResourceManager.GetObject("like", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap line_1 {
            get {
                object obj = ResourceManager.GetObject("line_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap list {
            get {
                object obj = ResourceManager.GetObject("list", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap liveleak {
            get {
                object obj = ResourceManager.GetObject("liveleak", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string LoginDots {
            get {
                return ResourceManager.GetString("LoginDots", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap logo_fc2 {
            get {
                object obj = ResourceManager.GetObject("logo_fc2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap mail_ru {
            get {
                object obj = ResourceManager.GetObject("mail_ru", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap mailbig {
            get {
                object obj = ResourceManager.GetObject("mailbig", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string MaximumSpeed {
            get {
                return ResourceManager.GetString("MaximumSpeed", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap megavideo {
            get {
                object obj = ResourceManager.GetObject("megavideo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap metacafe {
            get {
                object obj = ResourceManager.GetObject("metacafe", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string MobileQuality {
            get {
                return ResourceManager.GetString("MobileQuality", resourceCulture);
            }
        }
        public static string Mono {
            get {
                return ResourceManager.GetString("Mono", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap movieclips {
            get {
                object obj = ResourceManager.GetObject("movieclips", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string MsgTextApplicationCriticalErrorNoProfiles {
            get {
                return ResourceManager.GetString("MsgTextApplicationCriticalErrorNoProfiles", resourceCulture);
            }
        }
        public static string MsgTextBDTooLongMovie {
            get {
                return ResourceManager.GetString("MsgTextBDTooLongMovie", resourceCulture);
            }
        }
        public static string MsgTextBurnAnotherDisc {
            get {
                return ResourceManager.GetString("MsgTextBurnAnotherDisc", resourceCulture);
            }
        }
        public static string MsgTextBurningError {
            get {
                return ResourceManager.GetString("MsgTextBurningError", resourceCulture);
            }
        }
        public static string MsgTextBurningFinishedSuccessfully {
            get {
                return ResourceManager.GetString("MsgTextBurningFinishedSuccessfully", resourceCulture);
            }
        }
        public static string MsgTextBurnOrSaveAs {
            get {
                return ResourceManager.GetString("MsgTextBurnOrSaveAs", resourceCulture);
            }
        }
        public static string MsgTextCantReadAudioTrack {
            get {
                return ResourceManager.GetString("MsgTextCantReadAudioTrack", resourceCulture);
            }
        }
        public static string MsgTextConnectionError {
            get {
                return ResourceManager.GetString("MsgTextConnectionError", resourceCulture);
            }
        }
        public static string MsgTextConversionError {
            get {
                return ResourceManager.GetString("MsgTextConversionError", resourceCulture);
            }
        }
        public static string MsgTextConversionFinishedSuccessfully {
            get {
                return ResourceManager.GetString("MsgTextConversionFinishedSuccessfully", resourceCulture);
            }
        }
        public static string MsgTextConversionFinishedWithErrors {
            get {
                return ResourceManager.GetString("MsgTextConversionFinishedWithErrors", resourceCulture);
            }
        }
        public static string MsgTextDiscIsNotEmptyErase {
            get {
                return ResourceManager.GetString("MsgTextDiscIsNotEmptyErase", resourceCulture);
            }
        }
        public static string MsgTextDiscIsNotEmptyNotRewritable {
            get {
                return ResourceManager.GetString("MsgTextDiscIsNotEmptyNotRewritable", resourceCulture);
            }
        }
        public static string MsgTextDVDOpenErrorEmptyDirectory {
            get {
                return ResourceManager.GetString("MsgTextDVDOpenErrorEmptyDirectory", resourceCulture);
            }
        }
        public static string MsgTextDVDOpenErrorNoDirectory {
            get {
                return ResourceManager.GetString("MsgTextDVDOpenErrorNoDirectory", resourceCulture);
            }
        }
        public static string MsgTextDVDOpenErrorNoDVD {
            get {
                return ResourceManager.GetString("MsgTextDVDOpenErrorNoDVD", resourceCulture);
            }
        }
        public static string MsgTextDVDOpenErrorNoValidTitles {
            get {
                return ResourceManager.GetString("MsgTextDVDOpenErrorNoValidTitles", resourceCulture);
            }
        }
        public static string MsgTextDVDOpenErrorNoValidTitlesFolders {
            get {
                return ResourceManager.GetString("MsgTextDVDOpenErrorNoValidTitlesFolders", resourceCulture);
            }
        }
        public static string MsgTextErasingError {
            get {
                return ResourceManager.GetString("MsgTextErasingError", resourceCulture);
            }
        }
        public static string MsgTextErrorCanNotCreateOutputDirectory {
            get {
                return ResourceManager.GetString("MsgTextErrorCanNotCreateOutputDirectory", resourceCulture);
            }
        }
        public static string MsgTextFileAlreadyExist {
            get {
                return ResourceManager.GetString("MsgTextFileAlreadyExist", resourceCulture);
            }
        }
        public static string MsgTextFileOpenError {
            get {
                return ResourceManager.GetString("MsgTextFileOpenError", resourceCulture);
            }
        }
        public static string MsgTextFilesOpenError {
            get {
                return ResourceManager.GetString("MsgTextFilesOpenError", resourceCulture);
            }
        }
        public static string MsgTextFormatDisc {
            get {
                return ResourceManager.GetString("MsgTextFormatDisc", resourceCulture);
            }
        }
        public static string MsgTextGetInfoFailed {
            get {
                return ResourceManager.GetString("MsgTextGetInfoFailed", resourceCulture);
            }
        }
        public static string MsgTextInsertLinkInBufer {
            get {
                return ResourceManager.GetString("MsgTextInsertLinkInBufer", resourceCulture);
            }
        }
        public static string MsgTextInsertWritableDVD {
            get {
                return ResourceManager.GetString("MsgTextInsertWritableDVD", resourceCulture);
            }
        }
        public static string MsgTextInvalidOutputPath {
            get {
                return ResourceManager.GetString("MsgTextInvalidOutputPath", resourceCulture);
            }
        }
        public static string MsgTextLinkOpeningError {
            get {
                return ResourceManager.GetString("MsgTextLinkOpeningError", resourceCulture);
            }
        }
        public static string MsgTextNoDVDDrives {
            get {
                return ResourceManager.GetString("MsgTextNoDVDDrives", resourceCulture);
            }
        }
        public static string MsgTextNoFile {
            get {
                return ResourceManager.GetString("MsgTextNoFile", resourceCulture);
            }
        }
        public static string MsgTextNoFreeSpaceOnOutputPath {
            get {
                return ResourceManager.GetString("MsgTextNoFreeSpaceOnOutputPath", resourceCulture);
            }
        }
        public static string MsgTextNoFreeSpaceOnTempPath {
            get {
                return ResourceManager.GetString("MsgTextNoFreeSpaceOnTempPath", resourceCulture);
            }
        }
        public static string MsgTextNoFreeSpaceOrCanNotCreateTempDirectory {
            get {
                return ResourceManager.GetString("MsgTextNoFreeSpaceOrCanNotCreateTempDirectory", resourceCulture);
            }
        }
        public static string MsgTextNoInputFilesToBurn {
            get {
                return ResourceManager.GetString("MsgTextNoInputFilesToBurn", resourceCulture);
            }
        }
        public static string MsgTextNoInputFilesToConvert {
            get {
                return ResourceManager.GetString("MsgTextNoInputFilesToConvert", resourceCulture);
            }
        }
        public static string MsgTextNoVideo {
            get {
                return ResourceManager.GetString("MsgTextNoVideo", resourceCulture);
            }
        }
        public static string MsgTextOpeningError {
            get {
                return ResourceManager.GetString("MsgTextOpeningError", resourceCulture);
            }
        }
        public static string MsgTextOverwriteFileFailed {
            get {
                return ResourceManager.GetString("MsgTextOverwriteFileFailed", resourceCulture);
            }
        }
        public static string MsgTextPlayerOpenSourceError {
            get {
                return ResourceManager.GetString("MsgTextPlayerOpenSourceError", resourceCulture);
            }
        }
        public static string MsgTextPlayerWillBeClosed {
            get {
                return ResourceManager.GetString("MsgTextPlayerWillBeClosed", resourceCulture);
            }
        }
        public static string MsgTextRequiredFreeSpace {
            get {
                return ResourceManager.GetString("MsgTextRequiredFreeSpace", resourceCulture);
            }
        }
        public static string MsgTextShutDownTimer {
            get {
                return ResourceManager.GetString("MsgTextShutDownTimer", resourceCulture);
            }
        }
        public static string MsgTextSiteNotSupported {
            get {
                return ResourceManager.GetString("MsgTextSiteNotSupported", resourceCulture);
            }
        }
        public static string MsgTextTooLongMovie {
            get {
                return ResourceManager.GetString("MsgTextTooLongMovie", resourceCulture);
            }
        }
        public static string MsgTextUploadingError {
            get {
                return ResourceManager.GetString("MsgTextUploadingError", resourceCulture);
            }
        }
        public static string MsgTextWrongCountry {
            get {
                return ResourceManager.GetString("MsgTextWrongCountry", resourceCulture);
            }
        }
        public static string MsgTextWrongDVDMediaType {
            get {
                return ResourceManager.GetString("MsgTextWrongDVDMediaType", resourceCulture);
            }
        }
        public static string MsgTitleApplicationCriticalError {
            get {
                return ResourceManager.GetString("MsgTitleApplicationCriticalError", resourceCulture);
            }
        }
        public static string MsgTitleBurningError {
            get {
                return ResourceManager.GetString("MsgTitleBurningError", resourceCulture);
            }
        }
        public static string MsgTitleBurningIsComplete {
            get {
                return ResourceManager.GetString("MsgTitleBurningIsComplete", resourceCulture);
            }
        }
        public static string MsgTitleConnectionError {
            get {
                return ResourceManager.GetString("MsgTitleConnectionError", resourceCulture);
            }
        }
        public static string MsgTitleConversionError {
            get {
                return ResourceManager.GetString("MsgTitleConversionError", resourceCulture);
            }
        }
        public static string MsgTitleConversionIsComplete {
            get {
                return ResourceManager.GetString("MsgTitleConversionIsComplete", resourceCulture);
            }
        }
        public static string MsgTitleDeleteError {
            get {
                return ResourceManager.GetString("MsgTitleDeleteError", resourceCulture);
            }
        }
        public static string MsgTitleDiscIsNonRewritable {
            get {
                return ResourceManager.GetString("MsgTitleDiscIsNonRewritable", resourceCulture);
            }
        }
        public static string MsgTitleDiscIsNotDVD {
            get {
                return ResourceManager.GetString("MsgTitleDiscIsNotDVD", resourceCulture);
            }
        }
        public static string MsgTitleDiscIsNotEmpty {
            get {
                return ResourceManager.GetString("MsgTitleDiscIsNotEmpty", resourceCulture);
            }
        }
        public static string MsgTitleDownloadingError {
            get {
                return ResourceManager.GetString("MsgTitleDownloadingError", resourceCulture);
            }
        }
        public static string MsgTitleDriveIsEmpty {
            get {
                return ResourceManager.GetString("MsgTitleDriveIsEmpty", resourceCulture);
            }
        }
        public static string MsgTitleDVDOpenError {
            get {
                return ResourceManager.GetString("MsgTitleDVDOpenError", resourceCulture);
            }
        }
        public static string MsgTitleEmptyPlaylistOrChannel {
            get {
                return ResourceManager.GetString("MsgTitleEmptyPlaylistOrChannel", resourceCulture);
            }
        }
        public static string MsgTitleEmptyPlaylistOrChannel1 {
            get {
                return ResourceManager.GetString("MsgTitleEmptyPlaylistOrChannel1", resourceCulture);
            }
        }
        public static string MsgTitleErasingError {
            get {
                return ResourceManager.GetString("MsgTitleErasingError", resourceCulture);
            }
        }
        public static string MsgTitleErasingIsComplete {
            get {
                return ResourceManager.GetString("MsgTitleErasingIsComplete", resourceCulture);
            }
        }
        public static string MsgTitleFailedToCreateFolder {
            get {
                return ResourceManager.GetString("MsgTitleFailedToCreateFolder", resourceCulture);
            }
        }
        public static string MsgTitleFailedToCreateTempFolder {
            get {
                return ResourceManager.GetString("MsgTitleFailedToCreateTempFolder", resourceCulture);
            }
        }
        public static string MsgTitleFileAlreadyExist {
            get {
                return ResourceManager.GetString("MsgTitleFileAlreadyExist", resourceCulture);
            }
        }
        public static string MsgTitleFormatDisc {
            get {
                return ResourceManager.GetString("MsgTitleFormatDisc", resourceCulture);
            }
        }
        public static string MsgTitleGetInfoFailed {
            get {
                return ResourceManager.GetString("MsgTitleGetInfoFailed", resourceCulture);
            }
        }
        public static string MsgTitleInsertLinkInBufer {
            get {
                return ResourceManager.GetString("MsgTitleInsertLinkInBufer", resourceCulture);
            }
        }
        public static string MsgTitleInvalidOutputPath {
            get {
                return ResourceManager.GetString("MsgTitleInvalidOutputPath", resourceCulture);
            }
        }
        public static string MsgTitleLinkOpeningError {
            get {
                return ResourceManager.GetString("MsgTitleLinkOpeningError", resourceCulture);
            }
        }
        public static string MsgTitleNoDVDDrives {
            get {
                return ResourceManager.GetString("MsgTitleNoDVDDrives", resourceCulture);
            }
        }
        public static string MsgTitleNoFile {
            get {
                return ResourceManager.GetString("MsgTitleNoFile", resourceCulture);
            }
        }
        public static string MsgTitleNoFreeSpace {
            get {
                return ResourceManager.GetString("MsgTitleNoFreeSpace", resourceCulture);
            }
        }
        public static string MsgTitleNoInputFiles {
            get {
                return ResourceManager.GetString("MsgTitleNoInputFiles", resourceCulture);
            }
        }
        public static string MsgTitleNoVideo {
            get {
                return ResourceManager.GetString("MsgTitleNoVideo", resourceCulture);
            }
        }
        public static string MsgTitleOpeningError {
            get {
                return ResourceManager.GetString("MsgTitleOpeningError", resourceCulture);
            }
        }
        public static string MsgTitleOverwriteFileFailed {
            get {
                return ResourceManager.GetString("MsgTitleOverwriteFileFailed", resourceCulture);
            }
        }
        public static string MsgTitlePlayerError {
            get {
                return ResourceManager.GetString("MsgTitlePlayerError", resourceCulture);
            }
        }
        public static string MsgTitlePlayerOpenSourceError {
            get {
                return ResourceManager.GetString("MsgTitlePlayerOpenSourceError", resourceCulture);
            }
        }
        public static string MsgTitleSiteNotSupported {
            get {
                return ResourceManager.GetString("MsgTitleSiteNotSupported", resourceCulture);
            }
        }
        public static string MsgTitleSiteNotSupported1 {
            get {
                return ResourceManager.GetString("MsgTitleSiteNotSupported1", resourceCulture);
            }
        }
        public static string MsgTitleUnsavedChanges {
            get {
                return ResourceManager.GetString("MsgTitleUnsavedChanges", resourceCulture);
            }
        }
        public static string MsgTitleWrongCountry {
            get {
                return ResourceManager.GetString("MsgTitleWrongCountry", resourceCulture);
            }
        }
        public static string MsgTitleWrongDVDMediaType {
            get {
                return ResourceManager.GetString("MsgTitleWrongDVDMediaType", resourceCulture);
            }
        }
        public static string MsgTwitterVideoDownloader {
            get {
                return ResourceManager.GetString("MsgTwitterVideoDownloader", resourceCulture);
            }
        }
        public static string MsgTwitterVideoDownloader1 {
            get {
                return ResourceManager.GetString("MsgTwitterVideoDownloader1", resourceCulture);
            }
        }
        public static string MsgTwitterVideoDownloader2 {
            get {
                return ResourceManager.GetString("MsgTwitterVideoDownloader2", resourceCulture);
            }
        }
        public static string MsgTwitterVideoDownloader3 {
            get {
                return ResourceManager.GetString("MsgTwitterVideoDownloader3", resourceCulture);
            }
        }
        public static string MsgTwitterVideoDownloader4 {
            get {
                return ResourceManager.GetString("MsgTwitterVideoDownloader4", resourceCulture);
            }
        }
        public static string MsgTwitterVideoDownloader5 {
            get {
                return ResourceManager.GetString("MsgTwitterVideoDownloader5", resourceCulture);
            }
        }
        public static string MsgTwitterVideoDownloader6 {
            get {
                return ResourceManager.GetString("MsgTwitterVideoDownloader6", resourceCulture);
            }
        }
        public static string MstTitleConnectionError {
            get {
                return ResourceManager.GetString("MstTitleConnectionError", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap mtv {
            get {
                object obj = ResourceManager.GetObject("mtv", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap mtvmusic {
            get {
                object obj = ResourceManager.GetObject("mtvmusic", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap myspace {
            get {
                object obj = ResourceManager.GetObject("myspace", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap myspace_16 {
            get {
                object obj = ResourceManager.GetObject("myspace_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap myvideo {
            get {
                object obj = ResourceManager.GetObject("myvideo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap needplaydropoutimg {
            get {
                object obj = ResourceManager.GetObject("needplaydropoutimg", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap needplayicon {
            get {
                object obj = ResourceManager.GetObject("needplayicon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string NewVersionIsAvailable {
            get {
                return ResourceManager.GetString("NewVersionIsAvailable", resourceCulture);
            }
        }
        public static string NewVersionIsAvailableY2MP3C {
            get {
                return ResourceManager.GetString("NewVersionIsAvailableY2MP3C", resourceCulture);
            }
        }
        public static string NewVersionPromotion {
            get {
                return ResourceManager.GetString("NewVersionPromotion", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap nicovideo {
            get {
                object obj = ResourceManager.GetObject("nicovideo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap nicovideobig {
            get {
                object obj = ResourceManager.GetObject("nicovideobig", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        public static string NoAudio {
            get {
                return ResourceManager.GetString("NoAudio", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap noimg {
            get {
                object obj = ResourceManager.GetObject("noimg", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string NoItemsFound {
            get {
                return ResourceManager.GetString("NoItemsFound", resourceCulture);
            }
        }
        public static string Of {
            get {
                return ResourceManager.GetString("Of", resourceCulture);
            }
        }
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap ok1 {
            get {
                object obj = ResourceManager.GetObject("ok1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string OpenFolder {
            get {
                return ResourceManager.GetString("OpenFolder", resourceCulture);
            }
        }
        public static string OpeningDots {
            get {
                return ResourceManager.GetString("OpeningDots", resourceCulture);
            }
        }
        public static string OpenUrl {
            get {
                return ResourceManager.GetString("OpenUrl", resourceCulture);
            }
        }
        public static string OptimalQuality {
            get {
                return ResourceManager.GetString("OptimalQuality", resourceCulture);
            }
        }
        public static string Original {
            get {
                return ResourceManager.GetString("Original", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap pandora {
            get {
                object obj = ResourceManager.GetObject("pandora", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string Part {
            get {
                return ResourceManager.GetString("Part", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap pausetaskbar {
            get {
                object obj = ResourceManager.GetObject("pausetaskbar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap photobucket {
            get {
                object obj = ResourceManager.GetObject("photobucket", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string PhotoSlideshow {
            get {
                return ResourceManager.GetString("PhotoSlideshow", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap pideo {
            get {
                object obj = ResourceManager.GetObject("pideo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string Play {
            get {
                return ResourceManager.GetString("Play", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap podlozhka {
            get {
                object obj = ResourceManager.GetObject("podlozhka", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap poise {
            get {
                object obj = ResourceManager.GetObject("poise", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string PopupHeaderAllDownloadsCompleted {
            get {
                return ResourceManager.GetString("PopupHeaderAllDownloadsCompleted", resourceCulture);
            }
        }
        public static string PopupHeaderConversionError {
            get {
                return ResourceManager.GetString("PopupHeaderConversionError", resourceCulture);
            }
        }
        public static string PopupHeaderDownloadCompleted {
            get {
                return ResourceManager.GetString("PopupHeaderDownloadCompleted", resourceCulture);
            }
        }
        public static string PopupHeaderDownloadError {
            get {
                return ResourceManager.GetString("PopupHeaderDownloadError", resourceCulture);
            }
        }
        public static string PopupTextAllCompleted {
            get {
                return ResourceManager.GetString("PopupTextAllCompleted", resourceCulture);
            }
        }
        public static string PresetOriginalSize {
            get {
                return ResourceManager.GetString("PresetOriginalSize", resourceCulture);
            }
        }
        public static string PresetSize {
            get {
                return ResourceManager.GetString("PresetSize", resourceCulture);
            }
        }
        public static string PresetSizeUpTo {
            get {
                return ResourceManager.GetString("PresetSizeUpTo", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap preview_blue {
            get {
                object obj = ResourceManager.GetObject("preview_blue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap privatevideo {
            get {
                object obj = ResourceManager.GetObject("privatevideo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string ProgressBurning {
            get {
                return ResourceManager.GetString("ProgressBurning", resourceCulture);
            }
        }
        public static string ProgressDownloading {
            get {
                return ResourceManager.GetString("ProgressDownloading", resourceCulture);
            }
        }
        public static string ProgressErasing {
            get {
                return ResourceManager.GetString("ProgressErasing", resourceCulture);
            }
        }
        public static string ProgressFinalizing {
            get {
                return ResourceManager.GetString("ProgressFinalizing", resourceCulture);
            }
        }
        public static string ProgressStateFinalizingDots {
            get {
                return ResourceManager.GetString("ProgressStateFinalizingDots", resourceCulture);
            }
        }
        public static string ProgressStateInQueueToUpload {
            get {
                return ResourceManager.GetString("ProgressStateInQueueToUpload", resourceCulture);
            }
        }
        public static string ProgressStateOk {
            get {
                return ResourceManager.GetString("ProgressStateOk", resourceCulture);
            }
        }
        public static string ProgressStateReady {
            get {
                return ResourceManager.GetString("ProgressStateReady", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap redsquare {
            get {
                object obj = ResourceManager.GetObject("redsquare", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap resumetaskbar {
            get {
                object obj = ResourceManager.GetObject("resumetaskbar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap rtl {
            get {
                object obj = ResourceManager.GetObject("rtl", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap rutube {
            get {
                object obj = ResourceManager.GetObject("rutube", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap safe_preview {
            get {
                object obj = ResourceManager.GetObject("safe_preview", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string SameAsSource {
            get {
                return ResourceManager.GetString("SameAsSource", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap save {
            get {
                object obj = ResourceManager.GetObject("save", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap saymove {
            get {
                object obj = ResourceManager.GetObject("saymove", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap screen_yahoo {
            get {
                object obj = ResourceManager.GetObject("screen_yahoo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap search {
            get {
                object obj = ResourceManager.GetObject("search", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap shadow {
            get {
                object obj = ResourceManager.GetObject("shadow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string ShowInFolder {
            get {
                return ResourceManager.GetString("ShowInFolder", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap size {
            get {
                object obj = ResourceManager.GetObject("size", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap southparkstudios {
            get {
                object obj = ResourceManager.GetObject("southparkstudios", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string SSAudioBrowseDots {
            get {
                return ResourceManager.GetString("SSAudioBrowseDots", resourceCulture);
            }
        }
        public static string SSLblAddPhoto {
            get {
                return ResourceManager.GetString("SSLblAddPhoto", resourceCulture);
            }
        }
        public static string SSLblAddPhotoDots {
            get {
                return ResourceManager.GetString("SSLblAddPhotoDots", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap standart_quality {
            get {
                object obj = ResourceManager.GetObject("standart_quality", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string Stereo {
            get {
                return ResourceManager.GetString("Stereo", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap stupid {
            get {
                object obj = ResourceManager.GetObject("stupid", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string TaskCompleted {
            get {
                return ResourceManager.GetString("TaskCompleted", resourceCulture);
            }
        }
        public static string TaskConvertingTo {
            get {
                return ResourceManager.GetString("TaskConvertingTo", resourceCulture);
            }
        }
        public static string TaskDownloaded {
            get {
                return ResourceManager.GetString("TaskDownloaded", resourceCulture);
            }
        }
        public static string TaskError {
            get {
                return ResourceManager.GetString("TaskError", resourceCulture);
            }
        }
        public static string TaskErrorConnectionProblem {
            get {
                return ResourceManager.GetString("TaskErrorConnectionProblem", resourceCulture);
            }
        }
        public static string TaskErrorConverterProblem {
            get {
                return ResourceManager.GetString("TaskErrorConverterProblem", resourceCulture);
            }
        }
        public static string TaskErrorDetectProblem {
            get {
                return ResourceManager.GetString("TaskErrorDetectProblem", resourceCulture);
            }
        }
        public static string TaskErrorDetectProblemPrivateVideo {
            get {
                return ResourceManager.GetString("TaskErrorDetectProblemPrivateVideo", resourceCulture);
            }
        }
        public static string TaskErrorDirectoryProblem {
            get {
                return ResourceManager.GetString("TaskErrorDirectoryProblem", resourceCulture);
            }
        }
        public static string TaskErrorNotEnoughFreeSpace {
            get {
                return ResourceManager.GetString("TaskErrorNotEnoughFreeSpace", resourceCulture);
            }
        }
        public static string TaskErrorSaveFileProblem {
            get {
                return ResourceManager.GetString("TaskErrorSaveFileProblem", resourceCulture);
            }
        }
        public static string TaskErrorUnknown {
            get {
                return ResourceManager.GetString("TaskErrorUnknown", resourceCulture);
            }
        }
        public static string TaskErrorVideoNotFound {
            get {
                return ResourceManager.GetString("TaskErrorVideoNotFound", resourceCulture);
            }
        }
        public static string TaskErrorWrongProxyProblem {
            get {
                return ResourceManager.GetString("TaskErrorWrongProxyProblem", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap TaskPopupIconError {
            get {
                object obj = ResourceManager.GetObject("TaskPopupIconError", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap TaskPopupIconOK {
            get {
                object obj = ResourceManager.GetObject("TaskPopupIconOK", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string TaskSpeed {
            get {
                return ResourceManager.GetString("TaskSpeed", resourceCulture);
            }
        }
        public static string TaskStatusQueued {
            get {
                return ResourceManager.GetString("TaskStatusQueued", resourceCulture);
            }
        }
        public static string TaskWaitingForDownload {
            get {
                return ResourceManager.GetString("TaskWaitingForDownload", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap thedailyshow {
            get {
                object obj = ResourceManager.GetObject("thedailyshow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap thumbnail {
            get {
                object obj = ResourceManager.GetObject("thumbnail", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string TimeLeft {
            get {
                return ResourceManager.GetString("TimeLeft", resourceCulture);
            }
        }
        public static string TitleDownloading {
            get {
                return ResourceManager.GetString("TitleDownloading", resourceCulture);
            }
        }
        public static string TitleMissed {
            get {
                return ResourceManager.GetString("TitleMissed", resourceCulture);
            }
        }
        public static string ToolTipStepBack {
            get {
                return ResourceManager.GetString("ToolTipStepBack", resourceCulture);
            }
        }
        public static string ToolTipStepForward {
            get {
                return ResourceManager.GetString("ToolTipStepForward", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap tubeplus {
            get {
                object obj = ResourceManager.GetObject("tubeplus", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap tvland {
            get {
                object obj = ResourceManager.GetObject("tvland", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string TVQuality {
            get {
                return ResourceManager.GetString("TVQuality", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap twitter {
            get {
                object obj = ResourceManager.GetObject("twitter", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap twitter_comm {
            get {
                object obj = ResourceManager.GetObject("twitter_comm", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap ultimatefighter {
            get {
                object obj = ResourceManager.GetObject("ultimatefighter", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string Unestimated {
            get {
                return ResourceManager.GetString("Unestimated", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap unknownuser {
            get {
                object obj = ResourceManager.GetObject("unknownuser", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap unknownvideo {
            get {
                object obj = ResourceManager.GetObject("unknownvideo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string Unlimited {
            get {
                return ResourceManager.GetString("Unlimited", resourceCulture);
            }
        }
        public static string Untitled {
            get {
                return ResourceManager.GetString("Untitled", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap vd_24 {
            get {
                object obj = ResourceManager.GetObject("vd_24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap veoh {
            get {
                object obj = ResourceManager.GetObject("veoh", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap vevo {
            get {
                object obj = ResourceManager.GetObject("vevo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap vh1 {
            get {
                object obj = ResourceManager.GetObject("vh1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string Video {
            get {
                return ResourceManager.GetString("Video", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap video1 {
            get {
                object obj = ResourceManager.GetObject("video1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap videofc2 {
            get {
                object obj = ResourceManager.GetObject("videofc2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string Videos {
            get {
                return ResourceManager.GetString("Videos", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap vimeo {
            get {
                object obj = ResourceManager.GetObject("vimeo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap vkontakte {
            get {
                object obj = ResourceManager.GetObject("vkontakte", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap vkontaktebig {
            get {
                object obj = ResourceManager.GetObject("vkontaktebig", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap warning {
            get {
                object obj = ResourceManager.GetObject("warning", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string WereNotLoaded {
            get {
                return ResourceManager.GetString("WereNotLoaded", resourceCulture);
            }
        }
        public static string WndBtnAddAccount {
            get {
                return ResourceManager.GetString("WndBtnAddAccount", resourceCulture);
            }
        }
        public static string WndBtnClearHistory {
            get {
                return ResourceManager.GetString("WndBtnClearHistory", resourceCulture);
            }
        }
        public static string WndBtnConvert {
            get {
                return ResourceManager.GetString("WndBtnConvert", resourceCulture);
            }
        }
        public static string WndBtnOptions {
            get {
                return ResourceManager.GetString("WndBtnOptions", resourceCulture);
            }
        }
        public static string WndBtnPasteURL {
            get {
                return ResourceManager.GetString("WndBtnPasteURL", resourceCulture);
            }
        }
        public static string WndBtnPauseAll {
            get {
                return ResourceManager.GetString("WndBtnPauseAll", resourceCulture);
            }
        }
        public static string WndBtnRestoreDownloads {
            get {
                return ResourceManager.GetString("WndBtnRestoreDownloads", resourceCulture);
            }
        }
        public static string WndBtnResumeAll {
            get {
                return ResourceManager.GetString("WndBtnResumeAll", resourceCulture);
            }
        }
        public static string WndBtnSaveToDots {
            get {
                return ResourceManager.GetString("WndBtnSaveToDots", resourceCulture);
            }
        }
        public static string WndButtonCancelDownload {
            get {
                return ResourceManager.GetString("WndButtonCancelDownload", resourceCulture);
            }
        }
        public static string WndChAuthorizationRequired {
            get {
                return ResourceManager.GetString("WndChAuthorizationRequired", resourceCulture);
            }
        }
        public static string WndChAuthorizationRequired1 {
            get {
                return ResourceManager.GetString("WndChAuthorizationRequired1", resourceCulture);
            }
        }
        public static string WndChCreateSampleHtml {
            get {
                return ResourceManager.GetString("WndChCreateSampleHtml", resourceCulture);
            }
        }
        public static string WndChHD {
            get {
                return ResourceManager.GetString("WndChHD", resourceCulture);
            }
        }
        public static string WndChJoin {
            get {
                return ResourceManager.GetString("WndChJoin", resourceCulture);
            }
        }
        public static string WndChMinimizeTray {
            get {
                return ResourceManager.GetString("WndChMinimizeTray", resourceCulture);
            }
        }
        public static string WndChRememberPassword {
            get {
                return ResourceManager.GetString("WndChRememberPassword", resourceCulture);
            }
        }
        public static string WndChShowPassword {
            get {
                return ResourceManager.GetString("WndChShowPassword", resourceCulture);
            }
        }
        public static string WndChShowPopups {
            get {
                return ResourceManager.GetString("WndChShowPopups", resourceCulture);
            }
        }
        public static string WndChShutDownAfterProcess {
            get {
                return ResourceManager.GetString("WndChShutDownAfterProcess", resourceCulture);
            }
        }
        public static string WndContextMnDeleteFromHistory {
            get {
                return ResourceManager.GetString("WndContextMnDeleteFromHistory", resourceCulture);
            }
        }
        public static string WndContextMnPlay {
            get {
                return ResourceManager.GetString("WndContextMnPlay", resourceCulture);
            }
        }
        public static string WndContextMnRetry {
            get {
                return ResourceManager.GetString("WndContextMnRetry", resourceCulture);
            }
        }
        public static string WndCreateISODots {
            get {
                return ResourceManager.GetString("WndCreateISODots", resourceCulture);
            }
        }
        public static string WndHeaderCommon {
            get {
                return ResourceManager.GetString("WndHeaderCommon", resourceCulture);
            }
        }
        public static string WndHeaderEditAccount {
            get {
                return ResourceManager.GetString("WndHeaderEditAccount", resourceCulture);
            }
        }
        public static string WndHeaderFiles {
            get {
                return ResourceManager.GetString("WndHeaderFiles", resourceCulture);
            }
        }
        public static string WndHeaderHistory {
            get {
                return ResourceManager.GetString("WndHeaderHistory", resourceCulture);
            }
        }
        public static string WndHeaderLanguages {
            get {
                return ResourceManager.GetString("WndHeaderLanguages", resourceCulture);
            }
        }
        public static string WndHeaderLanguages1 {
            get {
                return ResourceManager.GetString("WndHeaderLanguages1", resourceCulture);
            }
        }
        public static string WndHeaderLimits {
            get {
                return ResourceManager.GetString("WndHeaderLimits", resourceCulture);
            }
        }
        public static string WndHeaderNotLoadedVideos {
            get {
                return ResourceManager.GetString("WndHeaderNotLoadedVideos", resourceCulture);
            }
        }
        public static string WndHeaderProxy {
            get {
                return ResourceManager.GetString("WndHeaderProxy", resourceCulture);
            }
        }
        public static string WndHplViewSupArticles {
            get {
                return ResourceManager.GetString("WndHplViewSupArticles", resourceCulture);
            }
        }
        public static string WndIntroductionReleaseDate {
            get {
                return ResourceManager.GetString("WndIntroductionReleaseDate", resourceCulture);
            }
        }
        public static string WndLblAddYourPreset {
            get {
                return ResourceManager.GetString("WndLblAddYourPreset", resourceCulture);
            }
        }
        public static string WndLblAvailableSpace {
            get {
                return ResourceManager.GetString("WndLblAvailableSpace", resourceCulture);
            }
        }
        public static string WndLblBatchMode {
            get {
                return ResourceManager.GetString("WndLblBatchMode", resourceCulture);
            }
        }
        public static string WndLblBurningError {
            get {
                return ResourceManager.GetString("WndLblBurningError", resourceCulture);
            }
        }
        public static string WndLblChoose {
            get {
                return ResourceManager.GetString("WndLblChoose", resourceCulture);
            }
        }
        public static string WndLblChooseQuality {
            get {
                return ResourceManager.GetString("WndLblChooseQuality", resourceCulture);
            }
        }
        public static string WndLblConversionParameters {
            get {
                return ResourceManager.GetString("WndLblConversionParameters", resourceCulture);
            }
        }
        public static string WndLblConverting {
            get {
                return ResourceManager.GetString("WndLblConverting", resourceCulture);
            }
        }
        public static string WndLblConvertingError {
            get {
                return ResourceManager.GetString("WndLblConvertingError", resourceCulture);
            }
        }
        public static string WndLblConvertTo {
            get {
                return ResourceManager.GetString("WndLblConvertTo", resourceCulture);
            }
        }
        public static string WndLblCopyNum {
            get {
                return ResourceManager.GetString("WndLblCopyNum", resourceCulture);
            }
        }
        public static string WndLblDownloadingError {
            get {
                return ResourceManager.GetString("WndLblDownloadingError", resourceCulture);
            }
        }
        public static string WndLblDownloadNow {
            get {
                return ResourceManager.GetString("WndLblDownloadNow", resourceCulture);
            }
        }
        public static string WndLblDownloads {
            get {
                return ResourceManager.GetString("WndLblDownloads", resourceCulture);
            }
        }
        public static string WndLblDuration {
            get {
                return ResourceManager.GetString("WndLblDuration", resourceCulture);
            }
        }
        public static string WndLblEarlyDownloadedVideos {
            get {
                return ResourceManager.GetString("WndLblEarlyDownloadedVideos", resourceCulture);
            }
        }
        public static string WndLblErasingError {
            get {
                return ResourceManager.GetString("WndLblErasingError", resourceCulture);
            }
        }
        public static string WndLblFacebookAccounts {
            get {
                return ResourceManager.GetString("WndLblFacebookAccounts", resourceCulture);
            }
        }
        public static string WndLblFiles {
            get {
                return ResourceManager.GetString("WndLblFiles", resourceCulture);
            }
        }
        public static string WndLblFindInHistory {
            get {
                return ResourceManager.GetString("WndLblFindInHistory", resourceCulture);
            }
        }
        public static string WndLblHide {
            get {
                return ResourceManager.GetString("WndLblHide", resourceCulture);
            }
        }
        public static string WndLblHistory {
            get {
                return ResourceManager.GetString("WndLblHistory", resourceCulture);
            }
        }
        public static string WndLblHttpProxy {
            get {
                return ResourceManager.GetString("WndLblHttpProxy", resourceCulture);
            }
        }
        public static string WndLblInvalidLoginPassword {
            get {
                return ResourceManager.GetString("WndLblInvalidLoginPassword", resourceCulture);
            }
        }
        public static string WndLblLimitFileSize {
            get {
                return ResourceManager.GetString("WndLblLimitFileSize", resourceCulture);
            }
        }
        public static string WndLblLimitSize1 {
            get {
                return ResourceManager.GetString("WndLblLimitSize1", resourceCulture);
            }
        }
        public static string WndLblLimitSize2 {
            get {
                return ResourceManager.GetString("WndLblLimitSize2", resourceCulture);
            }
        }
        public static string WndLblLimitSize3 {
            get {
                return ResourceManager.GetString("WndLblLimitSize3", resourceCulture);
            }
        }
        public static string WndLblLoggingIn {
            get {
                return ResourceManager.GetString("WndLblLoggingIn", resourceCulture);
            }
        }
        public static string WndLblLogin {
            get {
                return ResourceManager.GetString("WndLblLogin", resourceCulture);
            }
        }
        public static string WndLblLoveDravoto {
            get {
                return ResourceManager.GetString("WndLblLoveDravoto", resourceCulture);
            }
        }
        public static string WndLblName {
            get {
                return ResourceManager.GetString("WndLblName", resourceCulture);
            }
        }
        public static string WndLblNewVersion {
            get {
                return ResourceManager.GetString("WndLblNewVersion", resourceCulture);
            }
        }
        public static string WndLblNewVersionIsAvailable {
            get {
                return ResourceManager.GetString("WndLblNewVersionIsAvailable", resourceCulture);
            }
        }
        public static string WndLblNicovideoAccounts {
            get {
                return ResourceManager.GetString("WndLblNicovideoAccounts", resourceCulture);
            }
        }
        public static string WndLblOnlyDownload {
            get {
                return ResourceManager.GetString("WndLblOnlyDownload", resourceCulture);
            }
        }
        public static string WndLblPassword {
            get {
                return ResourceManager.GetString("WndLblPassword", resourceCulture);
            }
        }
        public static string WndLblPreset {
            get {
                return ResourceManager.GetString("WndLblPreset", resourceCulture);
            }
        }
        public static string WndLblProxyPort {
            get {
                return ResourceManager.GetString("WndLblProxyPort", resourceCulture);
            }
        }
        public static string WndLblRecorder {
            get {
                return ResourceManager.GetString("WndLblRecorder", resourceCulture);
            }
        }
        public static string WndLblReleaseDate {
            get {
                return ResourceManager.GetString("WndLblReleaseDate", resourceCulture);
            }
        }
        public static string WndLblSaveTo {
            get {
                return ResourceManager.GetString("WndLblSaveTo", resourceCulture);
            }
        }
        public static string WndLblShow {
            get {
                return ResourceManager.GetString("WndLblShow", resourceCulture);
            }
        }
        public static string WndLblSize {
            get {
                return ResourceManager.GetString("WndLblSize", resourceCulture);
            }
        }
        public static string WndLblSupportedSites {
            get {
                return ResourceManager.GetString("WndLblSupportedSites", resourceCulture);
            }
        }
        public static string WndLblSupportedSites2 {
            get {
                return ResourceManager.GetString("WndLblSupportedSites2", resourceCulture);
            }
        }
        public static string WndLblTempFolder {
            get {
                return ResourceManager.GetString("WndLblTempFolder", resourceCulture);
            }
        }
        public static string WndLblTotalProgress {
            get {
                return ResourceManager.GetString("WndLblTotalProgress", resourceCulture);
            }
        }
        public static string WndLblUploading {
            get {
                return ResourceManager.GetString("WndLblUploading", resourceCulture);
            }
        }
        public static string WndLblUploadingErrror {
            get {
                return ResourceManager.GetString("WndLblUploadingErrror", resourceCulture);
            }
        }
        public static string WndLblYourVersion {
            get {
                return ResourceManager.GetString("WndLblYourVersion", resourceCulture);
            }
        }
        public static string WndLblYoutubeAccounts {
            get {
                return ResourceManager.GetString("WndLblYoutubeAccounts", resourceCulture);
            }
        }
        public static string WndLinkFollowUs {
            get {
                return ResourceManager.GetString("WndLinkFollowUs", resourceCulture);
            }
        }
        public static string WndLinkJoinUs {
            get {
                return ResourceManager.GetString("WndLinkJoinUs", resourceCulture);
            }
        }
        public static string WndLinkLearnMore {
            get {
                return ResourceManager.GetString("WndLinkLearnMore", resourceCulture);
            }
        }
        public static string WndLinkLike {
            get {
                return ResourceManager.GetString("WndLinkLike", resourceCulture);
            }
        }
        public static string WndLinkWatchUs {
            get {
                return ResourceManager.GetString("WndLinkWatchUs", resourceCulture);
            }
        }
        public static string WndLoginButtonConvert {
            get {
                return ResourceManager.GetString("WndLoginButtonConvert", resourceCulture);
            }
        }
        public static string WndLoginButtonDownload {
            get {
                return ResourceManager.GetString("WndLoginButtonDownload", resourceCulture);
            }
        }
        public static string WndLoginPrivateVideo {
            get {
                return ResourceManager.GetString("WndLoginPrivateVideo", resourceCulture);
            }
        }
        public static string WndLoginPrivateVideoPart1 {
            get {
                return ResourceManager.GetString("WndLoginPrivateVideoPart1", resourceCulture);
            }
        }
        public static string WndLoginPrivateVideoPart2 {
            get {
                return ResourceManager.GetString("WndLoginPrivateVideoPart2", resourceCulture);
            }
        }
        public static string WndMnAbout {
            get {
                return ResourceManager.GetString("WndMnAbout", resourceCulture);
            }
        }
        public static string WndMnAddAudioDots {
            get {
                return ResourceManager.GetString("WndMnAddAudioDots", resourceCulture);
            }
        }
        public static string WndMnAddDVDDots {
            get {
                return ResourceManager.GetString("WndMnAddDVDDots", resourceCulture);
            }
        }
        public static string WndMnAudio {
            get {
                return ResourceManager.GetString("WndMnAudio", resourceCulture);
            }
        }
        public static string WndMnByDate {
            get {
                return ResourceManager.GetString("WndMnByDate", resourceCulture);
            }
        }
        public static string WndMnByDuration {
            get {
                return ResourceManager.GetString("WndMnByDuration", resourceCulture);
            }
        }
        public static string WndMnByName {
            get {
                return ResourceManager.GetString("WndMnByName", resourceCulture);
            }
        }
        public static string WndMnByPopularity {
            get {
                return ResourceManager.GetString("WndMnByPopularity", resourceCulture);
            }
        }
        public static string WndMnConvert {
            get {
                return ResourceManager.GetString("WndMnConvert", resourceCulture);
            }
        }
        public static string WndMnCopyURL {
            get {
                return ResourceManager.GetString("WndMnCopyURL", resourceCulture);
            }
        }
        public static string WndMnDownloads {
            get {
                return ResourceManager.GetString("WndMnDownloads", resourceCulture);
            }
        }
        public static string WndMnExit {
            get {
                return ResourceManager.GetString("WndMnExit", resourceCulture);
            }
        }
        public static string WndMnFile {
            get {
                return ResourceManager.GetString("WndMnFile", resourceCulture);
            }
        }
        public static string WndMnHelp {
            get {
                return ResourceManager.GetString("WndMnHelp", resourceCulture);
            }
        }
        public static string WndMnHistory {
            get {
                return ResourceManager.GetString("WndMnHistory", resourceCulture);
            }
        }
        public static string WndMnIntroVideo {
            get {
                return ResourceManager.GetString("WndMnIntroVideo", resourceCulture);
            }
        }
        public static string WndMnMoveBottom {
            get {
                return ResourceManager.GetString("WndMnMoveBottom", resourceCulture);
            }
        }
        public static string WndMnMoveDown {
            get {
                return ResourceManager.GetString("WndMnMoveDown", resourceCulture);
            }
        }
        public static string WndMnMoveTop {
            get {
                return ResourceManager.GetString("WndMnMoveTop", resourceCulture);
            }
        }
        public static string WndMnMoveUp {
            get {
                return ResourceManager.GetString("WndMnMoveUp", resourceCulture);
            }
        }
        public static string WndMnMute {
            get {
                return ResourceManager.GetString("WndMnMute", resourceCulture);
            }
        }
        public static string WndMnOpenInBrowser {
            get {
                return ResourceManager.GetString("WndMnOpenInBrowser", resourceCulture);
            }
        }
        public static string WndMnOpenOnYoutube {
            get {
                return ResourceManager.GetString("WndMnOpenOnYoutube", resourceCulture);
            }
        }
        public static string WndMnOpenPlaylistInBrowser {
            get {
                return ResourceManager.GetString("WndMnOpenPlaylistInBrowser", resourceCulture);
            }
        }
        public static string WndMnOptions {
            get {
                return ResourceManager.GetString("WndMnOptions", resourceCulture);
            }
        }
        public static string WndMnPaste {
            get {
                return ResourceManager.GetString("WndMnPaste", resourceCulture);
            }
        }
        public static string WndMnPause {
            get {
                return ResourceManager.GetString("WndMnPause", resourceCulture);
            }
        }
        public static string WndMnPause1 {
            get {
                return ResourceManager.GetString("WndMnPause1", resourceCulture);
            }
        }
        public static string WndMnPauseAll {
            get {
                return ResourceManager.GetString("WndMnPauseAll", resourceCulture);
            }
        }
        public static string WndMnPlayPause {
            get {
                return ResourceManager.GetString("WndMnPlayPause", resourceCulture);
            }
        }
        public static string WndMnRemove {
            get {
                return ResourceManager.GetString("WndMnRemove", resourceCulture);
            }
        }
        public static string WndMnRemoveAll {
            get {
                return ResourceManager.GetString("WndMnRemoveAll", resourceCulture);
            }
        }
        public static string WndMnRename {
            get {
                return ResourceManager.GetString("WndMnRename", resourceCulture);
            }
        }
        public static string WndMnResume {
            get {
                return ResourceManager.GetString("WndMnResume", resourceCulture);
            }
        }
        public static string WndMnSelectAll {
            get {
                return ResourceManager.GetString("WndMnSelectAll", resourceCulture);
            }
        }
        public static string WndMnSelectNone {
            get {
                return ResourceManager.GetString("WndMnSelectNone", resourceCulture);
            }
        }
        public static string WndMnSort {
            get {
                return ResourceManager.GetString("WndMnSort", resourceCulture);
            }
        }
        public static string WndMnStop {
            get {
                return ResourceManager.GetString("WndMnStop", resourceCulture);
            }
        }
        public static string WndMnSupFormats {
            get {
                return ResourceManager.GetString("WndMnSupFormats", resourceCulture);
            }
        }
        public static string WndMnSupportedSites {
            get {
                return ResourceManager.GetString("WndMnSupportedSites", resourceCulture);
            }
        }
        public static string WndMnUnselectAll {
            get {
                return ResourceManager.GetString("WndMnUnselectAll", resourceCulture);
            }
        }
        public static string WndMnVolume {
            get {
                return ResourceManager.GetString("WndMnVolume", resourceCulture);
            }
        }
        public static string WndMnVolumeDown {
            get {
                return ResourceManager.GetString("WndMnVolumeDown", resourceCulture);
            }
        }
        public static string WndMnVolumeUp {
            get {
                return ResourceManager.GetString("WndMnVolumeUp", resourceCulture);
            }
        }
        public static string WndOptionAccountTip {
            get {
                return ResourceManager.GetString("WndOptionAccountTip", resourceCulture);
            }
        }
        public static string WndOptionsTabAccounts {
            get {
                return ResourceManager.GetString("WndOptionsTabAccounts", resourceCulture);
            }
        }
        public static string WndOptionsTabConnection {
            get {
                return ResourceManager.GetString("WndOptionsTabConnection", resourceCulture);
            }
        }
        public static string WndOptionsTabGeneral {
            get {
                return ResourceManager.GetString("WndOptionsTabGeneral", resourceCulture);
            }
        }
        public static string WndRbtnManualProxy {
            get {
                return ResourceManager.GetString("WndRbtnManualProxy", resourceCulture);
            }
        }
        public static string WndRbtnNoProxy {
            get {
                return ResourceManager.GetString("WndRbtnNoProxy", resourceCulture);
            }
        }
        public static string WndStartScreenVideoTourLink {
            get {
                return ResourceManager.GetString("WndStartScreenVideoTourLink", resourceCulture);
            }
        }
        public static string WndTbIncorrectLogin {
            get {
                return ResourceManager.GetString("WndTbIncorrectLogin", resourceCulture);
            }
        }
        public static string WndTbRightAccountWrongVideo {
            get {
                return ResourceManager.GetString("WndTbRightAccountWrongVideo", resourceCulture);
            }
        }
        public static string WndTbRightAccountWrongVideo1 {
            get {
                return ResourceManager.GetString("WndTbRightAccountWrongVideo1", resourceCulture);
            }
        }
        public static string WndTbTryAgain {
            get {
                return ResourceManager.GetString("WndTbTryAgain", resourceCulture);
            }
        }
        public static string WndTitleCancellingDots {
            get {
                return ResourceManager.GetString("WndTitleCancellingDots", resourceCulture);
            }
        }
        public static string WndTitleCompleted {
            get {
                return ResourceManager.GetString("WndTitleCompleted", resourceCulture);
            }
        }
        public static string WndTitleConversionTo {
            get {
                return ResourceManager.GetString("WndTitleConversionTo", resourceCulture);
            }
        }
        public static string WndTitleDVDCreation {
            get {
                return ResourceManager.GetString("WndTitleDVDCreation", resourceCulture);
            }
        }
        public static string WndTitleLoginFacebook {
            get {
                return ResourceManager.GetString("WndTitleLoginFacebook", resourceCulture);
            }
        }
        public static string WndTitleLoginMailRu {
            get {
                return ResourceManager.GetString("WndTitleLoginMailRu", resourceCulture);
            }
        }
        public static string WndTitleLoginMyspace {
            get {
                return ResourceManager.GetString("WndTitleLoginMyspace", resourceCulture);
            }
        }
        public static string WndTitleLoginNicovideo {
            get {
                return ResourceManager.GetString("WndTitleLoginNicovideo", resourceCulture);
            }
        }
        public static string WndTitleLoginVkontakte {
            get {
                return ResourceManager.GetString("WndTitleLoginVkontakte", resourceCulture);
            }
        }
        public static string WndTitleLoginYandex {
            get {
                return ResourceManager.GetString("WndTitleLoginYandex", resourceCulture);
            }
        }
        public static string WndTitleLoginYoutube {
            get {
                return ResourceManager.GetString("WndTitleLoginYoutube", resourceCulture);
            }
        }
        public static string WndTitleOptions {
            get {
                return ResourceManager.GetString("WndTitleOptions", resourceCulture);
            }
        }
        public static string WndTitleOutputParameters {
            get {
                return ResourceManager.GetString("WndTitleOutputParameters", resourceCulture);
            }
        }
        public static string WndTitleOutputSize {
            get {
                return ResourceManager.GetString("WndTitleOutputSize", resourceCulture);
            }
        }
        public static string WndTitleParentalControl {
            get {
                return ResourceManager.GetString("WndTitleParentalControl", resourceCulture);
            }
        }
        public static string WndTitleTotalVideos {
            get {
                return ResourceManager.GetString("WndTitleTotalVideos", resourceCulture);
            }
        }
        public static string WndToolTipAddPreset {
            get {
                return ResourceManager.GetString("WndToolTipAddPreset", resourceCulture);
            }
        }
        public static string WndToolTipCreateSampleHtml {
            get {
                return ResourceManager.GetString("WndToolTipCreateSampleHtml", resourceCulture);
            }
        }
        public static string WndToolTipDeletePreset {
            get {
                return ResourceManager.GetString("WndToolTipDeletePreset", resourceCulture);
            }
        }
        public static string WndToolTipEditPreset {
            get {
                return ResourceManager.GetString("WndToolTipEditPreset", resourceCulture);
            }
        }
        public static string WndToolTipLimitOutputSize {
            get {
                return ResourceManager.GetString("WndToolTipLimitOutputSize", resourceCulture);
            }
        }
        public static string WndURLTextboxWatermark {
            get {
                return ResourceManager.GetString("WndURLTextboxWatermark", resourceCulture);
            }
        }
        public static string WndVideoFormatsLblConversion {
            get {
                return ResourceManager.GetString("WndVideoFormatsLblConversion", resourceCulture);
            }
        }
        public static string WndVideoFormatsLblDownload {
            get {
                return ResourceManager.GetString("WndVideoFormatsLblDownload", resourceCulture);
            }
        }
        public static string WndViewSupFormats {
            get {
                return ResourceManager.GetString("WndViewSupFormats", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap yandex {
            get {
                object obj = ResourceManager.GetObject("yandex", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap yandexbig {
            get {
                object obj = ResourceManager.GetObject("yandexbig", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap youku {
            get {
                object obj = ResourceManager.GetObject("youku", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap youtube {
            get {
                object obj = ResourceManager.GetObject("youtube", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap youtube_comm {
            get {
                object obj = ResourceManager.GetObject("youtube_comm", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap youtubebig {
            get {
                object obj = ResourceManager.GetObject("youtubebig", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
