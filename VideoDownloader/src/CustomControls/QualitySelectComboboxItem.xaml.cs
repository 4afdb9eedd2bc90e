/*
 * Code-behind for a combo box item control; the constructor only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoDownloader.CustomControls
{
/// <summary>
/// QualitySelectComboboxItem.xaml 的交互逻辑
/// </summary>
public partial class QualitySelectComboboxItem : UserControl
{
    public QualitySelectComboboxItem()
    {
        InitializeComponent();
            
    }
}
}
