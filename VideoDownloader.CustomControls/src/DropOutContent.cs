namespace VideoDownloader.CustomControls
{
    using System.Windows.Controls;

    /// <summary>Class for content of DropOut class object.</summary>
    public class DropOutContent : HeaderedContentControl
    {
        /// <summary>Part/template name - close button.</summary>
        private const string PART_CloseButton = "PART_CloseButton";

        /// <summary>Defines contents changed event.</summary>
        /// <param name="sender">Sender object.</param>
        public delegate void ContentTemplateChangedEventHandler(object sender);

        /// <summary>Close button</summary>
        private Button closeButton;

        /// <summary>Gets or sets close button.</summary>
        public Button CloseButton
        {
            get
            {
                return this.closeButton;
            }

            private set
            {
                this.closeButton = value;
            }
        }

        /// <summary>
        ///     Called when part/template were applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            this.CloseButton = this.GetTemplateChild(PART_CloseButton) as Button;

            this.OnContentTemplateChanged();
        }

        /// <summary>Called when content's template was changed.</summary>
        public void OnContentTemplateChanged()
        {
            ContentTemplateChangedEventHandler handler = this.ContentTemplateChanged;

            if (handler != null)
            {
                handler(this);
            }
        }

        /// <summary>Occurs when ContentTemplateChanged.</summary>
        public event ContentTemplateChangedEventHandler ContentTemplateChanged;
    }
}
