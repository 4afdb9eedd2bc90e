/*
 * Builds the display text and the icon for an output location from a directory and a file name.
 * FilePath is always the plain combination of the two. DisplayFilePath swaps a known user-folder
 * prefix for that folder's shell display name. The Directory and FileName setters both call
 * SetSpecialDirectory, which sets the shared _specialFolderName field, and only then prepend it,
 * so that call must come first. Setting Directory also refreshes ImgSource through SetDataIcon,
 * which gets a small shell icon with SHGetFileInfo, turns it into a WPF BitmapSource and frees the
 * native handles. Changes are reported through OnPropertyChanged.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;
using VideoDownloader.Common.ViewModels;
using System.Windows.Interop;
using System.Drawing;
using System.Windows;

namespace VideoDownloader.Common
{
    public class OutputPathViewModel : ViewModelBase
    {
        #region Fields

        private string _filePath;
        private string _displayFilePath;
        /// <summary>
        /// Shell display name of the special folder that SetSpecialDirectory matched last; it is
        /// only meaningful right after that call.
        /// </summary>
        private string _specialFolderName;
        private string _fileName;
        private string _directory;
        private BitmapSource _imgSource;
        /// <summary>
        /// When true, the DisplayFilePath getter returns only the folder part of the stored display
        /// path.
        /// </summary>
        private bool _onlyDirectoryShow;

        #endregion

        #region Properties
        public string Directory
        {
            get { return _directory; }
            set
            {
                if (value != _directory)
                {
                    // Any exception here is swallowed. Because _directory is assigned first, a
                    // failure further on keeps the new directory while DisplayFilePath, FilePath
                    // or the icon keep their older values, and no Directory notification is
                    // raised.
                    try
                    {
                        _directory = value;
                        // SetSpecialDirectory returns the part of the path after a known folder,
                        // or null when none matches, and updates _specialFolderName as a side
                        // effect.
                        var SpecialDirectory = SetSpecialDirectory(value);

                        // While the constructor sets Directory, FileName is still null, so the ??
                        // String.Empty branch applies; Path.Combine(value, "") gives value itself.
                        if (SpecialDirectory == null)
                            DisplayFilePath = Path.Combine(value, FileName ?? String.Empty);
                        else
                        {
                            // The remainder keeps its leading separator, so plain concatenation is
                            // enough: display name "Videos" plus "\Clips" gives "Videos\Clips".
                            SpecialDirectory = _specialFolderName + SpecialDirectory;
                            DisplayFilePath = System.IO.Path.Combine(SpecialDirectory, FileName ?? String.Empty);
                        }
                            
                        // FilePath always uses the real directory and never the display name.
                        FilePath = Path.Combine(value, FileName ?? String.Empty);

                        // The icon follows the real directory, not the display path.
                        ImgSource = SetDataIcon(value);

                        OnPropertyChanged("Directory");
                    }
                    catch { }
                }
            }
        }

        public string DisplayFilePath
        {
            get
            {
                // With OnlyDirectoryShow on and a non-blank file name, the folder part of the
                // stored display path is returned, so "Videos\Clips\a.mp4" gives "Videos\Clips".
                // If GetDirectoryName throws, the full stored value is returned. With no file
                // name, the stored value already is just the folder.
                if (OnlyDirectoryShow && !String.IsNullOrWhiteSpace(_fileName))
                {
                    string ifpath;
                    try
                    {
                        ifpath = Path.GetDirectoryName(_displayFilePath);
                    }
                    catch (Exception)
                    {

                        return _displayFilePath;
                    }
                    return ifpath;
                }
                else
                    return _displayFilePath;
            }
            
            private set
            {
                if (value != _displayFilePath)
                {
                    _displayFilePath = value;
                    // Notifies OutputFile as well as DisplayFilePath, so bindings to either name
                    // refresh together.
                    OnPropertyChanged("OutputFile");
                    OnPropertyChanged("DisplayFilePath");
                }

            }
        }

        public string FileName
        {
            get { return _fileName; }
            set
            {
                if (value != _fileName)
                {
                    try
                    {
                        _fileName = value;

                        // The special-folder mapping is worked out again from the current
                        // Directory, which also refreshes _specialFolderName before the
                        // concatenation below.
                        var DIR = SetSpecialDirectory(Directory);

                        // A null value makes Path.Combine throw. The empty catch swallows it after
                        // _fileName is already stored, so the display and file paths keep their
                        // previous values. Changing the name never touches the icon.
                        if (DIR == null)
                            DisplayFilePath = Path.Combine(Directory, value);
                        else
                        {
                            DIR = _specialFolderName + DIR;
                            DisplayFilePath = System.IO.Path.Combine(DIR, value);
                        }
                            

                        FilePath = Path.Combine(Directory, value);
                        OnPropertyChanged("FileName");
                    }
                    catch { }                 
                }
            }
        }

        /// <summary>
        /// Set only by the Directory and FileName setters, which is why its setter is private.
        /// </summary>
        public string FilePath
        {
            get
            { return _filePath; }
            private set
            {
                if (value != _filePath)
                {
                    _filePath = value;
                    OnPropertyChanged("FilePath");
                }
            }
        }

        public BitmapSource ImgSource
        {
            get { return _imgSource; }
            protected set
            {
                if (value != _imgSource)
                {
                    _imgSource = value;
                    OnPropertyChanged("ImgSource");
                }
            }
        }

        public bool OnlyDirectoryShow
        {
            get { return _onlyDirectoryShow; }
            // Setting this raises no notification; a bound DisplayFilePath shows the new mode only
            // after it is notified again.
            set { _onlyDirectoryShow = value; }
        }

        #endregion Properties

        #region ctors
        /// <summary>
        /// Directory is set first, while FileName is still null, so its setter builds folder-only
        /// paths; the FileName setter then appends the name to that directory.
        /// </summary>
        public OutputPathViewModel(string fileName, string directory)
        {
            Directory = directory;
            FileName = fileName;
        }
        #endregion

        #region Methods
        
        /// <summary>
        /// Метод для определения имени спец-папки
        /// </summary>
        /// <param name="fullPath"></param>
        /// <returns></returns>
        private static string GetFolderName(string fullPath)
        {
            
            IconInfo.SHFILEINFO info = new IconInfo.SHFILEINFO();

            // A folder that doesn't exist gives an empty string without a shell call, so the
            // display path then starts with the remainder alone.
            if (!System.IO.Directory.Exists(fullPath))
            {
                return String.Empty;
            }

            // SHGFI_DISPLAYNAME fills szDisplayName with the name the shell shows for the folder,
            // which can differ from the last path segment, for example when it is localized.
            IconInfo.SHGetFileInfo(fullPath, 0, 
                ref info, (uint)Marshal.SizeOf(info), 
                IconInfo.FileInfoFlags.SHGFI_SYSICONINDEX | IconInfo.FileInfoFlags.SHGFI_DISPLAYNAME);


            return info.szDisplayName;
        }

        /// <summary>
        /// Метод для определения иконки спец папки
        /// </summary>
        /// <param name="fName"></param>
        /// <returns></returns>
        private static System.Drawing.Icon GetIcon(string fName)
        {
            IconInfo.SHFILEINFO info = new IconInfo.SHFILEINFO();

            // A folder that doesn't exist is replaced by C:\Users, so a folder icon is still
            // shown.
            if (!System.IO.Directory.Exists(fName))
            {
                fName = "C:\\Users";
            }

            IconInfo.SHGetFileInfo(fName, 0,
                ref info, (uint)Marshal.SizeOf(info),
                IconInfo.FileInfoFlags.SHGFI_ICON |
                IconInfo.FileInfoFlags.SHGFI_SMALLICON);

            // A zero hIcon means the shell returned no icon. The C:\Users lookup is then tried
            // once, and null is returned only if that fails too.
            if (info.hIcon != (IntPtr)0)
            {
                // Icon.FromHandle does not take ownership of the handle, which is why SetDataIcon
                // later calls DestroyIcon on it.
                return System.Drawing.Icon.FromHandle(info.hIcon);
            }

            IconInfo.SHGetFileInfo("C:\\Users", 0,
                ref info, (uint)Marshal.SizeOf(info),
                IconInfo.FileInfoFlags.SHGFI_ICON |
                IconInfo.FileInfoFlags.SHGFI_SMALLICON);

            if (info.hIcon == (IntPtr)0)
            {
                return null;
            }
            return System.Drawing.Icon.FromHandle(info.hIcon);
        }

        /// <summary>
        /// Метод для получения иконки в виде последовательности битов
        /// </summary>
        /// <param name="fullPath"></param>
        /// <returns></returns>
        protected static BitmapSource SetDataIcon(string fullPath) 
        {
            // A path of a single backslash is skipped and gives null, so no icon is shown for it.
            if (!fullPath.Equals("\\"))
            {
                var icon = GetIcon(fullPath);

                if (icon != null)
                {
                    var bitmap = icon.ToBitmap();
                    // GetHbitmap creates a new GDI bitmap that the garbage collector does not
                    // free; it is deleted with DeleteObject once the BitmapSource has been built
                    // from it.
                    var hBitmap = bitmap.GetHbitmap();
                    BitmapSource imgSource = Imaging.CreateBitmapSourceFromHBitmap(hBitmap,
                        IntPtr.Zero,
                        Int32Rect.Empty,
                        BitmapSizeOptions.FromEmptyOptions());
                    IconInfo.DeleteObject(hBitmap);
                    bitmap.Dispose();
                    // Releases the icon handle that GetIcon obtained from the shell.
                    IconInfo.DestroyIcon(icon.Handle);

                    return imgSource;
                }
            }

            return null;
        }



        /// <summary>
        /// Tests the directory against seven folder strings from Regedit in a fixed order:
        /// MyDocuments, MyVideos, MyMusic, Desktop, MyFavorites, MyPictures, Downloads. The
        /// StartsWith tests are case-sensitive. Each match overwrites DIR and _specialFolderName,
        /// so when folders are nested the last matching test wins. Replace removes every occurrence
        /// of the folder string, not only the prefix. Returns null when nothing matches, or when an
        /// exception is hidden by the empty catch before any match; a null directory ends that way.
        /// </summary>
        protected string SetSpecialDirectory(string directory)
        {
            string DIR = null;

            try
            {
                if (directory.StartsWith(Regedit.SpecialFolder_MyDocuments(Regedit.SpecialFolder_SampleDocuments)))
                {
                    DIR = directory.Replace(Regedit.SpecialFolder_MyDocuments(Regedit.SpecialFolder_SampleDocuments), "");
                    _specialFolderName = GetFolderName(Regedit.SpecialFolder_MyDocuments(Regedit.SpecialFolder_SampleDocuments));
                }

                if (directory.StartsWith(Regedit.SpecialFolder_MyVideos(Regedit.SpecialFolder_SampleVideo)))
                {
                    DIR = directory.Replace(Regedit.SpecialFolder_MyVideos(Regedit.SpecialFolder_SampleVideo), "");
                    _specialFolderName = GetFolderName(Regedit.SpecialFolder_MyVideos(Regedit.SpecialFolder_SampleVideo));
                }

                if (directory.StartsWith(Regedit.SpecialFolder_MyMusic(Regedit.SpecialFolder_SampleMusic)))
                {
                    DIR = directory.Replace(Regedit.SpecialFolder_MyMusic(Regedit.SpecialFolder_SampleMusic), "");
                    _specialFolderName = GetFolderName(Regedit.SpecialFolder_MyMusic(Regedit.SpecialFolder_SampleMusic));
                }

                if (directory.StartsWith(Regedit.SpecialFolder_Desktop(Regedit.SpecialFolder_SampleDesktop)))
                {
                    DIR = directory.Replace(Regedit.SpecialFolder_Desktop(Regedit.SpecialFolder_SampleDesktop), "");
                    _specialFolderName = GetFolderName(Regedit.SpecialFolder_Desktop(Regedit.SpecialFolder_SampleDesktop));
                }

                if (directory.StartsWith(Regedit.SpecialFolder_MyFavorites(Regedit.SpecialFolder_SampleFavorites)))
                {
                    DIR = directory.Replace(Regedit.SpecialFolder_MyFavorites(Regedit.SpecialFolder_SampleFavorites), "");
                    _specialFolderName = GetFolderName(Regedit.SpecialFolder_MyFavorites(Regedit.SpecialFolder_SampleFavorites));
                }

                if (directory.StartsWith(Regedit.SpecialFolder_MyPictures(Regedit.SpecialFolder_SamplePictures)))
                {
                    DIR = directory.Replace(Regedit.SpecialFolder_MyPictures(Regedit.SpecialFolder_SamplePictures), "");
                    _specialFolderName = GetFolderName(Regedit.SpecialFolder_MyPictures(Regedit.SpecialFolder_SamplePictures));
                }

                if (directory.StartsWith(Regedit.SpecialFolder_Downloads(Regedit.SpecialFolder_SampleDownload)))
                {
                    DIR = directory.Replace(Regedit.SpecialFolder_Downloads(Regedit.SpecialFolder_SampleDownload), "");
                    _specialFolderName = GetFolderName(Regedit.SpecialFolder_Downloads(Regedit.SpecialFolder_SampleDownload));
                }
            }
            catch { }
          

            return DIR;

        }
        #endregion
    }
}
