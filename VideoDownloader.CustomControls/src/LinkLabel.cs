namespace VideoDownloader.CustomControls
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    ///     Control for link labels, that opens in the browser its link.
    /// </summary>
    public class LinkLabel : Control
    {
        /// <summary>
        ///     LinkURL property's id.
        /// </summary>
        public static DependencyProperty LinkURLProperty = DependencyProperty.Register("LinkURL", typeof(string), typeof(LinkLabel), new PropertyMetadata("http://www.product-site.example"));

        /// <summary>
        ///     Initializes a new instance of the <see cref="LinkLabel" /> class.
        /// </summary>
        public LinkLabel()
        {
            this.MouseUp += new MouseButtonEventHandler(this.LinkLabel_MouseUp);
        }

        /// <summary>
        ///     Gets or sets the link URL.
        /// </summary>
        /// <value>
        ///     The link URL.
        /// </value>
        public string LinkURL
        {
            get { return (string)this.GetValue(LinkURLProperty); }
            set { this.SetValue(LinkURLProperty, value); }
        }

        /// <summary>
        ///     Handles the MouseUp event of the LinkLabel control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs" /> instance containing the event data.</param>
        private void LinkLabel_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (string.IsNullOrEmpty(this.LinkURL))
            {
                return;
            }

            try
            {
                Process.Start(this.LinkURL);
            }
            catch (Win32Exception exception)
            {
                if (exception.ErrorCode == unchecked((int)0x80004005))
                {
                    MessageBox.Show(exception.Message);
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }
        }
    }
}
