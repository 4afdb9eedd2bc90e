/*
 * Sets up logging and crash reporting once per process, then builds and shows the main window at
 * startup. The static constructor runs CreateLogger before SetCallStackVariable because the latter
 * writes to _logger, and then hooks unhandled exceptions for the whole domain. On a domain-level
 * crash, CurrentDomainUnhandledException writes the parsed stack trace to the numbered file chosen
 * at startup. Both crash handlers then log and shut down through the dispatcher. OnStartup
 * restores the window's bounds from ApplicationSettings, wires up the view model, loads persisted
 * tasks, takes a named global mutex and signals a named global semaphore if another process
 * created one.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Windows.Threading;
using NLog;
using NLog.Targets;
using VideoDownloader.Common;
using VideoDownloader.Common.Tools;
using VideoDownloader.Model;
using VideoDownloader.Resources;
using VideoDownloader.SupportedSite;
using VideoDownloader.Tools;
using VideoDownloader.ViewModels;
using VideoDownloader.Views;
using System.Text.RegularExpressions;
using VideoDownloader.Common.Mediator;

namespace VideoDownloader
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        /// <summary>
        /// Fallback size, used by SetViewSize when the stored width or height is not positive.
        /// </summary>
        private readonly Size _defaultSize = new Size(895, 560);
        /// <summary>
        /// Both directory constants hold the same relative path, so the log, trace and call stack
        /// files all end up in one folder under CommonApplicationData.
        /// </summary>
        private const string CALL_STACK_TRACE_DIRECTORY = "SYTEREX\\BriraRex";
        private const string APP_DATA_DIRECTORY = "SYTEREX\\BriraRex";
        private static Semaphore _starterSemaphore;
        /// <summary>
        /// Named global mutex requested with initial ownership, so other processes can see that an
        /// instance is working.
        /// </summary>
        private static Mutex _workingMutex;
        private static Logger _logger;
        private static Stopwatch _stopwatch;
        /// <summary>
        /// Chosen once by SetCallStackVariable at type initialization and written only when a
        /// domain-level unhandled exception occurs.
        /// </summary>
        private static string _callStackTraceUiPath;

        #region Do not delete entries!
        public App()
        {
        }
        #endregion
        
        /// <summary>
        /// Runs before OnStartup, so logging and the crash file path are ready before any window
        /// exists.
        /// </summary>
        static App()
        {
            CreateLogger();
            SetCallStackVariable();
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;
            ApplicationSettings.ProgramAssembly = Assembly.GetExecutingAssembly();
        }

        private static void CreateLogger()
        {
            var logFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), APP_DATA_DIRECTORY);

            if (!Directory.Exists(logFolder))
            {
                Directory.CreateDirectory(logFolder);
            }

            string logPath = Path.Combine(logFolder, "DravotoVideoDownloader.log");

            _logger = LogManager.GetCurrentClassLogger();

            // The NLog configuration must define a target named "file" of type FileTarget; the
            // as-cast yields null for any other target type.
            var fileTarget = LogManager.Configuration.FindTargetByName("file") as NLog.Targets.FileTarget;
            // Overrides the configured file name at runtime, so the log always lands in the shared
            // application data folder.
            fileTarget.FileName = logPath;

            string tracePath = Path.Combine(logFolder, "Trace.log");

            Trace.Listeners.Add(new TextWriterTraceListener(tracePath, "myListener"));
            // Writes and flushes a first message so the trace file is produced at startup rather
            // than on the first real trace call.
            Trace.TraceInformation("Test message.");
            Trace.Flush();
        }

        private static void CurrentDispatcherUnhandledException(object sender,
                                                                DispatcherUnhandledExceptionEventArgs e)
        {
            // UI-thread exceptions skip the call stack file and go straight to logging and
            // shutdown.
            LogAndShutdown(e.Exception);
        }

        private static void CurrentDomainUnhandledException(object sender,
                                                            UnhandledExceptionEventArgs e)
        {
            // ExceptionObject need not be an Exception; in that case nothing is written and
            // LogAndShutdown receives null, so it only shuts down.
            var exception = e.ExceptionObject as Exception;
            if (exception != null)
            {
                // handle call stack
                var lineMatches = Regex.Matches(exception.StackTrace, @"\s*at\s+(\S.+)");

                if (lineMatches.Count > 0)
                {
                    // CreateText overwrites the file, but the path was chosen to be unused when
                    // the process started.
                    using (var stream = File.CreateText(_callStackTraceUiPath))
                    {
                        stream.WriteLine("FileName = {0}", lineMatches[0].Groups[1].Value);
                        // Takes the number after ":line" from the top frame (42 in the example
                        // above); frames without line info leave the group empty, so "Line = " is
                        // written blank.
                        Match matchLine = Regex.Match(lineMatches[0].Groups[1].Value, @":line\s+(\d+)");
                        stream.WriteLine("Line = {0}", matchLine.Groups[1].Value);
                        var crashThreadId = AppDomain.GetCurrentThreadId();
                        stream.WriteLine("CodeType = Managed");
                        stream.WriteLine("CrashThreadId = {0}", crashThreadId);
                        stream.WriteLine("[CallStack]");
                        // Entry 0 holds the thread and exception type, so frame i is written as
                        // UICallStackLine{i+1}.
                        stream.WriteLine("UICallStackLine0 = Thread ({0}): {1}", crashThreadId, e.ExceptionObject.GetType());

                        for (int i = 0; i < lineMatches.Count; i++)
                        {
                            stream.WriteLine("UICallStackLine{0} = {1} ", i + 1, lineMatches[i].Groups[1].Value);
                        }
                    }
                }
            }
            LogAndShutdown(exception);
        }

        private static void LogAndShutdown(Exception e)
        {
            if (e != null)
            {
                _logger.ErrorException("Unhandled exception captured", e);
            }

            // Invoke marshals Shutdown onto the UI thread, since the domain handler can run on any
            // thread.
            Current.Dispatcher.Invoke(new Action(Current.Shutdown));
        }

        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "App no need in disposing of Window.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnStartup(object sender, StartupEventArgs e)
        {
            // DispatcherUnhandledException is an instance event, so it is hooked here rather than
            // in the static constructor.
            DispatcherUnhandledException += CurrentDispatcherUnhandledException;

            bool createdNew;    

            var mainView = new MainView();

            // Assigned before the view model is created, so localized description attributes can
            // resolve through this resource manager.
            LocalizableDescriptionAttribute.ResourceManager = global::VideoDownloader.Resources.Resources.ResourceManager;
            SetViewSize(mainView);
            // Runs after SetViewSize; when the stored width is 0, it reads view.Width, which is
            // already 895, and passes that to the validator.
            SetViewPositionAndState(mainView);
            var viewModel = new MainViewModel();
            mainView.DataContext = viewModel;                 

            mainView.Show();
            // Closing windows no longer ends the application; only an explicit Shutdown call, such
            // as the one in LogAndShutdown, does.
            this.ShutdownMode = ShutdownMode.OnExplicitShutdown; 

            // The view is registered before colleagues are notified, so handlers of the
            // notification can look it up.
            ViewRegistry.Instance.Register((MainViewModel)mainView.DataContext, mainView);
            Mediator<ViewModelMessage>.Instance.NotifyColleagues(ViewModelMessage.Notify, null);     
            
            viewModel.LoadPersistentTasks();    

            // If another process already created the mutex, createdNew is false and this thread
            // does not own it; startup continues with only a warning.
            _workingMutex = new Mutex(true, "Global\\DownloaderWorkingMutex", out createdNew);
            if (!createdNew)
            {
                _logger.Warn("Couldn't create mutex.");
            }

            try
            {
                // OpenExisting throws when no process created the semaphore; Release raises its
                // count to tell that process this instance is up. Any failure of either call is
                // logged as a start without the starter.
                _starterSemaphore = Semaphore.OpenExisting("Global\\Syterex");
                _starterSemaphore.Release();
            }
            catch (Exception)
            {
                _logger.Info("Application started without starter");
            }
        }
       
        /// <summary>
        /// Picks the first unused CallStackUI{n}.txt, e.g. with CallStackUI0.txt and
        /// CallStackUI1.txt present it chooses CallStackUI2.txt.
        /// </summary>
        public static void SetCallStackVariable()
        {
            try
            {
                    var callStackFolder =
                       Path.Combine(
                           Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                           CALL_STACK_TRACE_DIRECTORY);

                    if (!Directory.Exists(callStackFolder))
                    {
                        Directory.CreateDirectory(callStackFolder);
                    }

                    var i = 0;
                    string stackPath;

                    do
                    {
                        stackPath = Path.Combine(
                            callStackFolder, "CallStackUI" + i + ".txt");
                        i++;
                    } while (File.Exists(stackPath));

                    _callStackTraceUiPath = stackPath;
                    _logger.Info("Stack variable created successfully");
            }
            catch (Exception)
            {
                // Logging is wrapped again so that a failing logger cannot let an exception escape
                // the static constructor.
                try
                {
                    _logger.Warn("Exception in App.CreateStackVariable(). It may affect on call stack logging.");
                }
                catch (Exception)
                {
                }
            }
        }

        #region Main View Window

        private void SetViewPositionAndState(Window view)
        {
            double left = ApplicationSettings.Instance.MainViewPosition.X;
            double top = ApplicationSettings.Instance.MainViewPosition.Y;
            double viewWidth = ApplicationSettings.Instance.MainViewSize.Width == 0
                                    ? view.Width
                                    : ApplicationSettings.Instance.MainViewSize.Width;
            double viewHeight = ApplicationSettings.Instance.MainViewSize.Height == 0
                                    ? view.Height
                                    : ApplicationSettings.Instance.MainViewSize.Height;
            // The validator may adjust all four values through ref before they are applied.
            WindowPlaceAndSizeValidator.ValidateStartPlaceAndSize(ref left, ref top, ref viewWidth, ref viewHeight);

            // Manual placement is needed for the Left and Top values below to take effect.
            view.WindowStartupLocation = WindowStartupLocation.Manual;
            view.Left = left;
            view.Top = top;
            view.Width = viewWidth;
            view.Height = viewHeight;

            // Maximizing after the bounds are set keeps the restored values as the window's normal
            // bounds.
            if (ApplicationSettings.Instance.IsMaximized)
            {
                view.WindowState = WindowState.Maximized;
            }
        }

        private void SetViewSize(FrameworkElement view)
        {
            // Only a positive stored value is used; zero or negative falls back to _defaultSize.
            double width = ApplicationSettings.Instance.MainViewSize.Width > 0
                               ? ApplicationSettings.Instance.MainViewSize.Width
                               : _defaultSize.Width;
            view.Width = width;
            double height = ApplicationSettings.Instance.MainViewSize.Height > 0
                                ? ApplicationSettings.Instance.MainViewSize.Height
                                : _defaultSize.Height;
            view.Height = height;
        }

        #endregion
    }
}
