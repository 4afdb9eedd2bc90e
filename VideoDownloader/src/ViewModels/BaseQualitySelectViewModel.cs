/*
 * Base for quality-selection dialogs. It tracks the chosen output path among entries built from
 * the recent-folder list, shows the estimated size and free space, and provides the download,
 * choose-folder and close commands. Derived classes supply the size calculation, brushes,
 * selection checks and the download itself through the abstract hooks. Setting OutputFile, whether
 * directly, through OutputFileIndex, through the editable path or from a dialog, refreshes the
 * derived collection and estimate, renames the entries and re-syncs the index by directory.
 * Closing sends AutomationOutputFolderChanged, which AutomationViewModel listens to in order to
 * reload its folders.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using NLog;
using VideoDownloader.Common;
using VideoDownloader.Common.Commands;
using VideoDownloader.Common.Mediator;
using VideoDownloader.Common.Tools;
using VideoDownloader.Model;
using VideoDownloader.Resources;
using VideoDownloader.Settings;
using VideoDownloader.Tools;

namespace VideoDownloader.ViewModels
{
  public abstract class BaseQualitySelectViewModel : ViewModelBase
  {
    private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
    protected readonly IUserSettings Settings;
    private double _availableFreeSpace;
    private ICommand _beforeViewClosed;
    private ICommand _chooseFolder;
    private ICommand _downloadCommand;
    private Brush _downloadFileSizeBrush;
    private double _estimatedVideoSize;
    /// <summary>
    /// Set through SetViewClosedByRequest. When it is set, BeforeViewClosedExecute does not run
    /// RequestClose again.
    /// </summary>
    private bool _isViewClosedByRequest;
    private bool _onlyDownloadOption;
    private string _outName;
    private OutputPathViewModel _outputFile;
    private int _outputFileIndex;
    private ICommand _updateNames;

    protected abstract bool DownloadCanExecute();
    protected abstract void DownloadExecute();

    protected abstract void FillSizes();

    protected abstract bool IsNothingSelect();
    public abstract bool IsSingleVideo();

    protected abstract void UpdateBrushes();
    protected abstract void UpdateCollection();
    protected abstract void UpdateEstimatedVideoSize();

    protected BaseQualitySelectViewModel(IUserSettings settings)
    {
      Settings = settings;
    }

    public double AvailableFreeSpace
    {
      get { return _availableFreeSpace; }
      set
      {
        if (_availableFreeSpace == value) return;
        _availableFreeSpace = value;
        OnPropertyChanged("AvailableFreeSpace");
      }
    }

    public ICommand BeforeViewClosedCommand
    {
      // Each command is created on its first read and then cached.
      get { return _beforeViewClosed ?? (_beforeViewClosed = new DelegateCommand(BeforeViewClosedExecute)); }
    }

    public ICommand ChooseFolderCommand
    {
      get { return _chooseFolder ?? (_chooseFolder = new DelegateCommand<string>(ChooseFolderExecute)); }
    }

    public Brush DownloadFileSizeBrush
    {
      get { return _downloadFileSizeBrush; }
      set
      {
        if (Equals(_downloadFileSizeBrush, value)) return;
        _downloadFileSizeBrush = value;
        OnPropertyChanged("DownloadFileSizeBrush");
      }
    }

    public ICommand DownloadCommand
    {
      get { return _downloadCommand ?? (_downloadCommand = new DelegateCommand(DownloadExecute, DownloadCanExecute)); }
    }

    public double EstimatedVideoSize
    {
      get { return _estimatedVideoSize; }
      set
      {
        if (_estimatedVideoSize == value) return;
        _estimatedVideoSize = value;
        OnPropertyChanged("EstimatedVideoSize");
      }
    }

    public bool OnlyDownloadOption
    {
      get { return _onlyDownloadOption; }
      // The setter has no equality check, so every assignment, even of the same value, reruns
      // brushes, sizes and the estimate and raises both notifications. ActionButtonText is
      // notified here, but its getter lives in a derived class.
      set
      {
        _onlyDownloadOption = value;
        if (_onlyDownloadOption)
        {
          // Only switching the option on touches the extension. Switching it off leaves the file
          // names as they are.
          UpdateExtension();
        }
        UpdateBrushes();
        FillSizes();
        UpdateEstimatedVideoSize();
        OnPropertyChanged("ActionButtonText");
        OnPropertyChanged("OnlyDownloadOption");
      }
    }

    public OutputPathViewModel OutputFile
    {
      get { return _outputFile; }
      set
      {
        if (value == _outputFile) return;
        // Names are corrected only when there was no previous file or the file name changed. A
        // change of directory alone keeps the current names.
        bool beginCorrection = _outputFile == null || _outputFile.FileName != value.FileName;
        _outputFile = value;
        OnPropertyChanged("OutputFile");
        OnPropertyChanged("OutputFileEditablePath");
        UpdateCollection();
        UpdateEstimatedVideoSize();
        if (beginCorrection)
        {
          UpdateNamesExecute();
        }
        // Picks the first entry whose directory matches, ignoring file names. It writes the field
        // rather than the OutputFileIndex setter, because the setter would assign OutputFile
        // again. Example: D:\x\a.mp4 with entries in C:\v and D:\x gives index 1. No match gives
        // -1, a custom path outside the list.
        for (int i = 0; i < OutputFiles.Count; i++)
        {
          OutputPathViewModel outputFileTest = OutputFiles[i];
          if (!Equals(Path.GetDirectoryName(_outputFile.FilePath), Path.GetDirectoryName(outputFileTest.FilePath)))
            continue;
          _outputFileIndex = i;
          OnPropertyChanged("OutputFileIndex");
          return;
        }
        _outputFileIndex = -1;
        OnPropertyChanged("OutputFileIndex");
      }
    }

    public string OutputFileEditablePath
    {
      // OutputFile must already be set before this is read or written.
      get { return _outputFile.FilePath; }
      set
      {
        if (_outputFile.FilePath == value) return;
        // Blank input is not applied. If the current path is custom (index -1), the first list
        // entry is selected again instead.
        if (string.IsNullOrWhiteSpace(value))
        {
          if (OutputFileIndex < 0)
          {
            OutputFileIndex = 0;
          }
          return;
        }
        // If the Path calls throw on malformed text, the error is logged and the previous
        // OutputFile stays.
        try
        {
          var file = new OutputPathViewModel(Path.GetFileName(value), Path.GetDirectoryName(value));
          OutputFile = file;
          UpdateNamesExecute();
        }
        catch
        {
          _logger.Info("Exception while setting output file");
        }
      }
    }

    public int OutputFileIndex
    {
      get { return _outputFileIndex; }
      set
      {
        if (value == _outputFileIndex) return;
        _outputFileIndex = value;
        // A value of -1 is only recorded. Any value of 0 or more must be below OutputFiles.Count.
        // Assigning OutputFile then re-syncs the field to the first entry in the same directory.
        if (_outputFileIndex >= 0)
        {
          OutputFile = OutputFiles[_outputFileIndex];
        }
        OnPropertyChanged("OutputFileIndex");
      }
    }

    public ObservableCollection<OutputPathViewModel> OutputFiles { get; private set; }

    public ICommand RequestClose { get; set; }

    public string Title { get; set; }

    public ICommand UpdateNamesCommand
    {
      get { return _updateNames ?? (_updateNames = new DelegateCommand(UpdateNamesExecute)); }
    }

    private void BeforeViewClosedExecute()
    {
      // RequestClose runs only when the close did not start from SetViewClosedByRequest.
      if (!_isViewClosedByRequest)
      {
        RequestClose.Execute(null);
      }
      // Sent on every close, with a null payload.
      Mediator<ViewModelMessage>.Instance.NotifyColleagues(ViewModelMessage.AutomationOutputFolderChanged, null);
    }

    protected void ChangeOutputNames(string ext)
    {
      if (OutputFiles != null)
        foreach (OutputPathViewModel outputFile in OutputFiles)
        {
          if (Path.GetExtension(outputFile.FileName) == ext)
            continue;
          outputFile.FileName = Path.ChangeExtension(outputFile.FileName, ext);
        }

      if (OutputFile != null && Path.GetExtension(OutputFile.FileName) != ext)
      {
        OutputFile.FileName = Path.ChangeExtension(OutputFile.FileName, ext);
      }
    }

    private void ChooseFolderExecute(string path)
    {
      // With several videos the user picks only a folder. A single video gets a save-file dialog
      // with a file name.
      if (!IsSingleVideo())
      {
        ChooseMultipleFilesFolder();
        return;
      }

      ChooseSingleFileFolder(path);
    }

    private void ChooseMultipleFilesFolder()
    {
      // The title, with invalid characters stripped, becomes the entry name. "No title" is used
      // when the title is blank.
      string name = string.IsNullOrWhiteSpace(Title) ? "No title" : Title;
      name = FilenameTools.RemoveInvalidCharsFromPath(name);
      var dialog = new System.Windows.Forms.FolderBrowserDialog();
      if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        OutputFile = new OutputPathViewModel(name, dialog.SelectedPath);
      }
    }

    private void ChooseSingleFileFolder(string path)
    {
      // The name preloaded in the dialog comes from the shown path and falls back to Title when
      // that name is empty.
      _outName = Path.GetFileNameWithoutExtension(path);
      string name = string.IsNullOrEmpty(_outName) ? Title : _outName;

      var initialDirectory = Path.GetDirectoryName(path);
      try
      {
        // A missing directory is created so the dialog can open there. If that fails, the user's
        // Documents folder is used instead.
        if (initialDirectory != null && !Directory.Exists(initialDirectory))
        {
          Directory.CreateDirectory(initialDirectory);
        }
      }
      catch (Exception ex)
      {
        _logger.WarnException("Failed to set root directory from registry", ex);
        initialDirectory =
          Environment.GetFolderPath(Environment.SpecialFolder.Personal);
      }
      var dialog = new Microsoft.Win32.SaveFileDialog
      {
        OverwritePrompt = true,
        FileName = name,
        InitialDirectory = initialDirectory
      };
      string extensionForDialog = GetExtensionForDialog();
      dialog.DefaultExt = extensionForDialog;
      // Combines the extension filter from the derived class with an all-files option.
      dialog.Filter = FileExtensions.GetDialogFilter(extensionForDialog)+ "|" + Resources.Resources.FilterAllFiles + "|*.*";
      var result = dialog.ShowDialog();
      // ShowDialog returns bool?. Anything but true, such as a cancel, leaves OutputFile
      // unchanged.
      if (result != true) return;
      if (!string.IsNullOrEmpty(dialog.FileName))
      {
        OutputFile = new OutputPathViewModel(Path.GetFileName(dialog.FileName), Path.GetDirectoryName(dialog.FileName));
      }
    }

    protected virtual string GetExtensionForDialog()
    {
      return string.Empty;
    }

    protected void InitializeOutputFiles()
    {
      _outputFileIndex = -1;
      // A single video gets an .flv name for now, to be replaced later through UpdateExtension.
      // Several videos use the bare name.
      string stringToReplace = IsSingleVideo()
                              ? _outName + OutputType.FLV.GetFileExtension()
                              : _outName;
      string replaced = FilenameTools.RemoveInvalidCharsFromFileName(stringToReplace);

      if (string.IsNullOrEmpty(replaced))
      {
        replaced = "";
      }

      OutputFiles = new ObservableCollection<OutputPathViewModel>();
      foreach (string selectedFolder in Settings.LastSelectedFolders)
      {
        OutputFiles.Add(new OutputPathViewModel(replaced, selectedFolder));
      }
      OutputFileIndex = 0;
    }

    protected void SaveTypeAndFolders()
    {
      string selectedFolder = OutputFile.Directory;
      var folders = UserSettings.Instance.LastSelectedFolders;
      int index = folders.IndexOf(selectedFolder);
      if (index >= 0)
        folders.RemoveAt(index);
      folders.Insert(0, selectedFolder);
      UserSettings.Instance.SaveToRegistry();
    }

    protected void SetLastAction()
    {
      // Goes through the setter, so it triggers the full refresh.
      OnlyDownloadOption = true;
    }

    protected void SetOutputName(string name)
    {
      _outName = name;
    }

    protected void SetViewClosedByRequest()
    {
      _isViewClosedByRequest = true;
    }

    protected virtual void UpdateExtension()
    {
    }

    protected void UpdateNamesExecute()
    {
      if (OutputFile == null || IsNothingSelect())
        return;

      string newName = Path.GetFileNameWithoutExtension(OutputFile.FileName);
      foreach (OutputPathViewModel outputFile in OutputFiles.Where(outputFile =>
        Path.GetFileNameWithoutExtension(outputFile.FileName) != null))
      {
        outputFile.FileName = newName;
      }
      UpdateExtension();
    }
  }
}
