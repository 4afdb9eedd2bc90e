/*
 * Decides whether the output folder has room for a download by comparing its reported free space,
 * scaled down by 1024, with a required amount. The required amount is either an explicit figure
 * given to the constructor or the summed Size of the links passed in. InfoService and Estimator
 * are created lazily with default implementations unless they are replaced through their setters.
 * The constructors that take an output folder call InfoService.CheckPath before any replacement
 * can be assigned, so that check always uses the default service. Check looks only at the output
 * folder.
 */
namespace VideoDownloader.Services
{
    using Enums;
    using Model;
    using Model.Parsing;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// Контроллер свободного места.
    /// </summary>
    public class FreeSpaceChecker
    {
        // финальные поля
        private readonly string _outputFolder;
        /// <summary>
        /// Explicit requirement; it is used only when greater than zero, otherwise NecessarySpace
        /// falls back to _totalSize.
        /// </summary>
        private readonly double _necessarySpace;
        /// <summary>
        /// Sum of the link sizes; it stays 0 when the constructor taking necessarySpace is used.
        /// </summary>
        private readonly double _totalSize;
        
        private readonly IEnumerable<Link> _links;

        private IOutputSizeEstimator _estimator;
        private IFolderInfoService _infoService;
        private string _tempFolder;

        public IOutputSizeEstimator Estimator
        {
            get { return _estimator ?? (_estimator = new OutputSizeEstimator()); }
            set { _estimator = value; }
        }

        private bool EnoughFreeSpaceOnOutputPath
        {
            get
            {
                // The comparison is strict, so free space exactly equal to the requirement counts
                // as not enough.
                return FreeSpaceOnOutputPath > NecessarySpace;
            }
        }

        private bool EnoughFreeSpaceOnTempPath
        {
            get
            {
                return FreeSpaceOnTempPath > _totalSize;
            }
        }

        private double EstimatedVideoSize
        {
            get { return Estimator.VideoSize(_links); }
        }

        private double ExtractedAudioSize
        {
            get { return Estimator.AudioSize(_links); }
        }

        public double FreeSpaceOnOutputPath
        {
            // The raw figure from InfoService is divided by 1024, e.g. 2,097,152 becomes 2048, and
            // NecessarySpace is compared against this scaled value.
            get { return (double)InfoService.AvailableFreeSpace(_outputFolder) / 1024; }
        }

        public double FreeSpaceOnTempPath
        {
            get
            {
                return (double)InfoService.AvailableFreeSpace(TempFolder) / 1024;
            }
        }

        public IFolderInfoService InfoService
        {
            get { return _infoService ?? (_infoService = new FolderInfoService()); }
            set { _infoService = value; }
        }

        public double NecessarySpace
        {
            get
            {
                // Example: new FreeSpaceChecker(folder, 0) gives 0 here and _totalSize is also 0,
                // so any positive free space passes Check.
                if(_necessarySpace > 0)
                {
                    return _necessarySpace;
                }

                return _totalSize;
            }
        }

        public string TempFolder
        {
            // An unset or null value falls back to the system temp path on every read.
            get { return _tempFolder ?? Path.GetTempPath(); }
            set { _tempFolder = value; }
        }


        public FreeSpaceChecker(string outputFolder, double necessarySpace)
        {
            InfoService.CheckPath(outputFolder);

            _outputFolder = outputFolder;
            _necessarySpace = necessarySpace;
        }

        public FreeSpaceChecker(VideoSelectionResult result, Link link)
        {
            if (result == null)
            {
                throw new ArgumentNullException("result");
            }
            // The output folder is the directory part of result.OutputPath; unlike the other
            // constructors, this one makes no CheckPath call.
            _outputFolder = Path.GetDirectoryName(result.OutputPath);

            if (link == null)
            {
                throw new ArgumentNullException("link");
            }
            _links = new[] { link };
            _totalSize = link.Size;

        }

        public FreeSpaceChecker(string outputFolder, IEnumerable<Link> links)
        {
            InfoService.CheckPath(outputFolder);
            _outputFolder = outputFolder;

            if (links == null)
            {
                throw new ArgumentNullException("links");
            }
            _links = links;
            // The sizes are summed once here, and an empty sequence gives 0; the estimator
            // enumerates the same stored sequence again whenever it reads _links.
            _totalSize = links.Sum(link => link.Size);
        }


        public FreeSpaceCheckingResult Check()
        {
            // Only the output path decides the result; temp-folder space and the estimated sizes
            // play no part here.
            if(!EnoughFreeSpaceOnOutputPath)
            {
                return FreeSpaceCheckingResult.NoFreeSpaceOnOutputPath;
            }

            return FreeSpaceCheckingResult.EnoughFreeSpace;
        }
    }
}
