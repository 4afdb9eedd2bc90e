/*
 * Defines a popup message window on top of BaseCustomWindow that carries three dependency
 * properties: a closing delay, a System.Drawing bitmap icon and a header of any object type. The
 * class itself only stores these values through the dependency property system. None of its
 * metadata registers a change callback, so anything that acts on them must read them, for example
 * through bindings.
 */
namespace VideoDownloader.CustomControls
{
    using System;

    using System.Drawing;
    using System.Windows;

    /// <summary>Control for popup messaging.</summary>
    public class PopupMessage : BaseCustomWindow
    {
        /// <summary>Default closing time.</summary>
        private static readonly TimeSpan DefaultClosingTime = new TimeSpan(0, 0, 3);

        /// <summary>ClosingTime's property identifier.</summary>
        public static readonly DependencyProperty ClosingTimeProperty = DependencyProperty.Register("ClosingTime", typeof(TimeSpan), typeof(PopupMessage), 
            new PropertyMetadata(DefaultClosingTime));

        /// <summary>ApplicationIcon's property indetifier.</summary>
        public static readonly DependencyProperty ApplicationIconProperty = DependencyProperty.Register("ApplicationIcon", typeof(Bitmap), typeof(PopupMessage), 
            new PropertyMetadata());

        /// <summary>Header's property indetifier.</summary>
        public static readonly DependencyProperty HeaderProperty =
           DependencyProperty.Register("Header", typeof(object), typeof(PopupMessage), 
            new PropertyMetadata());

        /// <summary>
        /// Gets or sets ApplicationIcon.
        /// </summary>
        public Bitmap ApplicationIcon
        {
            get
            {
                // Holds null until set, because the metadata gives no default and Bitmap is a
                // reference type.
                return (Bitmap)this.GetValue(ApplicationIconProperty);
            }
            
            set
            {
                this.SetValue(ApplicationIconProperty, value);
            }
        }
        
        /// <summary>
        ///     Gets or sets ClosingTime.
        /// </summary>
        public TimeSpan ClosingTime
        {
            get
            {
                // Yields the shared three-second default (0 h, 0 m, 3 s) until a value is set.
                return (TimeSpan)this.GetValue(ClosingTimeProperty);
            }
            
            set
            {
                this.SetValue(ClosingTimeProperty, value);
            }
        }

        /// <summary>
        ///     Gets or sets the header content.
        /// </summary>
        /// <value>
        ///     The header.
        /// </value>
        public object Header
        {
            // Typed as object, so text or any other value can be placed here.
            get { return this.GetValue(HeaderProperty); }
            set { this.SetValue(HeaderProperty, value); }
        }
    }
}
