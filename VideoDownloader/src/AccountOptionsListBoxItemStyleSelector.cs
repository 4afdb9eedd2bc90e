/*
 * Picks a list item style: AccountViewModel items get AccountStyle, except the
 * AccountViewModel.Empty instance, which gets SeparatorStyle; other items get no style.
 */
using System.Windows;
using System.Windows.Controls;
using VideoDownloader.ViewModels;

namespace VideoDownloader
{
    public class AccountOptionsListBoxItemStyleSelector : StyleSelector
    {
        public Style AccountStyle { get; set; }
        public Style SeparatorStyle { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (item is AccountViewModel == false)
            {
                return null;
            }

            // Only an item equal to Empty is drawn as a separator.
            if ((item as AccountViewModel) == AccountViewModel.Empty)
            {
                return SeparatorStyle;
            }

            return AccountStyle;
        }
    }
}
