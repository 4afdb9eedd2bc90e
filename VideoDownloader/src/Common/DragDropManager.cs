/*
 * Reorders the items of a list box by dragging them with the mouse; the items source must be an
 * ObservableCollection of T.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace VideoDownloader.Common
{
    public class DragDropManager<T> where T : class
    {
        private ListBox _listBox;
        /// <summary>
        /// This is the mouse-down point relative to the list box, and the drag distance is measured
        /// from it.
        /// </summary>
        private Point _start;
        /// <summary>
        /// This is the item under the last press. It is null when the press missed every item, and
        /// it is cleared once a drag starts.
        /// </summary>
        private T _dragged;

        public DragDropManager(ListBox listBox)
        {
            ListBox = listBox;
        }

        public ListBox ListBox
        {
            get { return _listBox; }
            set
            {
                if (_listBox == value)
                {
                    return;
                }

                // The old list box's handlers are removed first, so reassigning the list box never
                // leaves two sets of handlers attached.
                if (_listBox != null)
                {
                    _listBox.PreviewMouseLeftButtonDown -= ListBoxMouseDown;
                    _listBox.PreviewMouseMove -= ListBoxMouseMove;
                    _listBox.Drop -= ListBoxDrop;
                }

                _listBox = value;
                if (_listBox == null)
                {
                    return;
                }

                // The Drop event is not raised unless AllowDrop is set.
                _listBox.AllowDrop = true;
                _listBox.PreviewMouseLeftButtonDown += ListBoxMouseDown;
                _listBox.PreviewMouseMove += ListBoxMouseMove;
                _listBox.Drop += ListBoxDrop;
            }
        }

        /// <summary>
        /// Starting at the element that was hit, this walks up to its ListBoxItem container. It
        /// uses the visual parent for a Visual and the logical parent otherwise, since content
        /// elements such as text runs have no visual parent. It returns null for empty space.
        /// </summary>
        private T ItemAt(object source)
        {
            var element = source as DependencyObject;
            while (element != null && !(element is ListBoxItem))
            {
                element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            }

            var item = element as ListBoxItem;
            return item == null ? null : _listBox.ItemContainerGenerator.ItemFromContainer(item) as T;
        }

        private void ListBoxMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The preview event sees the press before the list box handles it for selection.
            _start = e.GetPosition(_listBox);
            _dragged = ItemAt(e.OriginalSource);
        }

        private void ListBoxMouseMove(object sender, MouseEventArgs e)
        {
            if (_dragged == null || e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            var moved = e.GetPosition(_listBox) - _start;
            // Only vertical movement counts toward starting a drag. Sideways movement alone never
            // starts one.
            if (System.Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }

            var dragged = _dragged;
            // The item is cleared before DoDragDrop, which blocks until the drop ends, so the
            // mouse moves that follow do not start a second drag.
            _dragged = null;
            // The data is keyed by typeof(T), which is the key that ListBoxDrop reads it back
            // with.
            DragDrop.DoDragDrop(_listBox, new DataObject(typeof(T), dragged), DragDropEffects.Move);
        }

        private void ListBoxDrop(object sender, DragEventArgs e)
        {
            var dragged = e.Data.GetData(typeof(T)) as T;
            var target = ItemAt(e.OriginalSource);
            var items = _listBox.ItemsSource as ObservableCollection<T>;
            // A drop on empty space, a drop of an item onto itself, or an items source that is not
            // an ObservableCollection of T does nothing.
            if (dragged == null || target == null || items == null || ReferenceEquals(dragged, target))
            {
                return;
            }

            // The dragged item takes the target's index. For example, dragging A onto C in A, B, C
            // moves index 0 to 2 and gives B, C, A.
            items.Move(items.IndexOf(dragged), items.IndexOf(target));
        }
    }
}
