/*
 * Template selector for the main list that maps each item's view model type to one of three
 * DataTemplate properties. Those properties are expected to be set from XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoDownloader {
    /// <summary>
    /// 主页面动态数据模板选择器
    /// </summary>
    public class MainListboxItemTemplateSelector : DataTemplateSelector {
        /// <summary>
        /// 一个播放列表的数据模板
        /// </summary>
        public DataTemplate MultiTaskTemplate {
            // This template is returned for PlaylistViewModel items.
            get;
            set;
        }

        /// <summary>
        /// 一个解析条目的数据模板
        /// </summary>
        public DataTemplate ParsingTemplate {
            get;
            set;
        }

        /// <summary>
        /// 一个下载条目的数据模板
        /// </summary>
        public DataTemplate TaskTemplate {
            get;
            set;
        }

        public MainListboxItemTemplateSelector() {
        }

        /// <summary>
        /// 动态选择数据模板
        /// </summary>
        /// <param name="item">item</param>
        public override DataTemplate SelectTemplate(object item, DependencyObject container) {
            // The is-checks run in this order and the first match wins. For example, a
            // ParsingViewModel gets ParsingTemplate.
            if ( item is VideoDownloader.ViewModels.PlaylistViewModel ) {
                return MultiTaskTemplate;
            } else  if ( item is VideoDownloader.ViewModels.ParsingViewModel ) {
                return ParsingTemplate;
            } else if ( item is VideoDownloader.ViewModels.TaskViewModel ) {
                // TaskViewModel items get this template only when neither earlier check matched.
                return TaskTemplate;
            } else {
                // Any other item, including null, gets null from this selector. An unset template
                // property also yields null.
                return null;
            }

        }
    }
}
