/*
 * Stores a URL and a delegate that yields automation parameters, and builds a new ParsingViewModel
 * from them on each CreateParsingViewModel call.
 */
using System;
using VideoDownloader.Model.Automation;
using VideoDownloader.ViewModels;

namespace VideoDownloader.Facades
{
    public class ParsingViewModelFacade
    {
        /// <summary>
        /// The delegate itself is handed on to ParsingViewModel, not a value read from it.
        /// </summary>
        private readonly Func<AutomationParameters> _automationParameters;
        private readonly string _url;

        public ParsingViewModelFacade(string url, Func<AutomationParameters> automationParameters)
        {
            _url = url;
            _automationParameters = automationParameters;
        }

        public ParsingViewModel CreateParsingViewModel()
        {
            return new ParsingViewModel(_url, _automationParameters);
        }
    }
}
