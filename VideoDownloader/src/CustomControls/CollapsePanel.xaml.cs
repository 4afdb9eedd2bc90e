/*
 * Code-behind for a user control that exposes a bindable Header1 string and makes its speed limit
 * section visible as soon as the control is built.
 */
namespace VideoDownloader.CustomControls
{
    using Services;
    using System.Windows;
    using System.Windows.Controls;
    using Common;
    using Common.ViewModels;
    using VideoDownloader.Tools;
    using TaskMangers;

    /// <summary>
    /// Логика взаимодействия для CollapsePanel.xaml
    /// </summary>
    public partial class CollapsePanel : UserControl
    {
        #region DependencyProperties

        /// <summary>
        /// The field is named HeaderOne but registers the property under the name Header1, and XAML
        /// bindings must use Header1.
        /// </summary>
        public static DependencyProperty HeaderOne =
            DependencyProperty.Register("Header1", typeof(string), typeof(CollapsePanel));

        public string Header1
        {
            get { return (string)this.GetValue(HeaderOne); }
            set { this.SetValue(HeaderOne, value); }
        }
        #endregion

        public CollapsePanel()
        {
            InitializeComponent();
            SpeedLimitStP.Visibility = Visibility.Visible;
        }
    }
}
