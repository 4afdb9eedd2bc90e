/*
 * Saves a task that was still at the URL-parsing stage as its URL and queue position, with an
 * empty temp-file list. Restore rebuilds it as a PersistentDownloadInfoViewModel whose factory
 * creates a fresh ParsingViewModel through ParsingViewModelFacade.
 */
using System;
using System.Drawing;
using VideoDownloader.Facades;
using VideoDownloader.Interface;
using VideoDownloader.Tools;
using VideoDownloader.ViewModels;

namespace VideoDownloader.Persistent
{
    [Serializable]
    public class ParsingPersistentTask : APersistentTask
    {
        private readonly int _queuePosition;
        private readonly string _url;

        public ParsingPersistentTask(string url, int queuePosition)
        {
            _url = url;
            _queuePosition = queuePosition;
            TempFileNames = new System.Collections.Generic.List<string>();
        }

        private Bitmap CreateSiteIcon(SiteID siteId)
        {
            return base.CreateSiteIcon(siteId);
        }

        public override PersistentDownloadInfoViewModel Restore(MainViewModel mainViewModel)
        {
            // The inner lambda reads mainViewModel.AutomationViewModel.AutoParameters each time it
            // runs, so it gets the settings current at that moment rather than a copy taken at
            // restore time.
            Func<ITaskViewModel> viewModelFactory = () =>
                                                    new ParsingViewModelFacade(_url, () => mainViewModel.AutomationViewModel.AutoParameters).CreateParsingViewModel();
            // The URL is passed as both the title and the URL.
            return
                new PersistentDownloadInfoViewModel(mainViewModel, CreateSiteIcon(SiteIDFromAbstractSite(_url.GetSiteByUrl())),_url, _url, viewModelFactory, _queuePosition);
        }

        private SiteID SiteIDFromAbstractSite(VideoDownloader.SupportedSite.ISite site)
        {
            // A URL with no matching site, where site is null, falls back to SiteID.VK for the
            // icon.
            return (site == null) ? SiteID.VK : site.SiteID;
        }
    }
}
