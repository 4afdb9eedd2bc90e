namespace VideoDownloader.CustomControls
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    ///     Class for progress bar, that has transparent string of it's value.
    /// </summary>
    public class TextProgressBar : ProgressBar
    {
        /// <summary>Part's name - transparent text.</summary>
        private static string PART_Text = "PART_Text";

        /// <summary>Part's name - progress indicator.</summary>
        private static string PART_Indicator = "PART_Indicator";

        /// <summary>
        ///     IsTextVisible property's identifier.
        /// </summary>
        public static DependencyProperty IsTextVisibleProperty =
            DependencyProperty.Register("IsTextVisible", typeof(bool), typeof(TextProgressBar), 
            new PropertyMetadata(true, OnTextVisibilityChanged));

        /// <summary>
        ///     IsIndicatorOverTextProperty property's identifier.
        /// </summary> 
        private static DependencyProperty IsIndicatorOverTextProperty =
            DependencyProperty.Register("IsIndicatorOverText", typeof(bool), typeof(TextProgressBar), 
            new PropertyMetadata(false));

        /// <summary>
        ///     ColorSchemeProperty's property identifier.
        /// </summary>
        public static DependencyProperty ColorSchemeProperty =
            DependencyProperty.Register("ColorScheme", typeof(ColorScheme), typeof(TextProgressBar), 
            new PropertyMetadata(ColorScheme.Default));

        /// <summary>Progress indicator container.</summary>
        private FrameworkElement progressIndicator;

        /// <summary>Text container.</summary>
        private FrameworkElement progressText;

        /// <summary>
        /// Gets or sets indicator's color scheme.
        /// </summary>
        public ColorScheme ColorScheme
        {
            get
            {
                return (ColorScheme)this.GetValue(ColorSchemeProperty);
            }

            set
            {
                this.SetValue(ColorSchemeProperty, value);
            }
        }

        /// <summary>
        ///     Gets a value indicating whether indicator is over text.
        /// </summary>
        /// <value>
        /// true if indicator is over text; otherwise, false.
        /// </value> 
        public bool IsIndicatorOverText
        {
            get
            {
                return (bool)this.GetValue(IsIndicatorOverTextProperty);
            }

            private set
            {
                this.SetValue(IsIndicatorOverTextProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets value that indicates whether text is visible or not.
        /// </summary>
        public bool IsTextVisible
        {
            get
            {
                return (bool)this.GetValue(IsTextVisibleProperty);
            }

            set
            {
                this.SetValue(IsTextVisibleProperty, value);
            }
        }

        /// <summary>
        ///     Gets or sets the progress indicator.
        /// </summary>
        internal FrameworkElement ProgressIndicator
        {
            get
            {
                return this.progressIndicator;
            }

            private set
            {
                this.progressIndicator = value;
            }
        }

        /// <summary>
        ///     Gets or sets the progress text container.
        /// </summary> 
        internal FrameworkElement ProgressText
        {
            get
            {
                return this.progressText;
            }

            private set
            {
                this.progressText = value;
            }
        }

        /// <summary>
        ///     Determines whether the indicator reaches past the right edge of the text element.
        /// </summary>
        /// <param name="textElement">The text element.</param>
        /// <param name="indicatorElement">The indicator.</param>
        /// <returns>
        ///   <c>true</c> if the indicator's right edge is past the text's right edge; otherwise, <c>false</c>.
        /// </returns>
        private bool IsBoundsIntersect(FrameworkElement textElement, FrameworkElement indicatorElement)
        {
            lock (this)
            {
                if (textElement == null || indicatorElement == null)
                {
                    return false;
                }

                if (!textElement.IsVisible || !indicatorElement.IsVisible)
                {
                    return false;
                }

                var textElementLocation = textElement.PointToScreen(new Point(0, 0));
                var indicatorElementLocation = indicatorElement.PointToScreen(new Point(0, 0));

                var textElementRect = new Rect(textElementLocation, new Size(textElement.ActualWidth, textElement.ActualHeight));
                var indicatorElementRect = new Rect(indicatorElementLocation, new Size(indicatorElement.ActualWidth, indicatorElement.ActualHeight));

                return indicatorElementRect.Right > textElementRect.Right;
            }
        }

        /// <summary>
        ///     Called when parts/templates are applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.ProgressText = this.GetTemplateChild(PART_Text) as FrameworkElement;

            if (this.ProgressText != null)
            {
                this.ProgressText.Visibility = this.IsTextVisible ? Visibility.Visible : Visibility.Collapsed;
            }

            this.ProgressIndicator = this.GetTemplateChild(PART_Indicator) as FrameworkElement;
        }

        /// <summary>
        ///     Called when text visibility changed.
        /// </summary>
        /// <param name="d">Dependency object - container for this event.</param>
        /// <param name="e">Event arguments.</param>
        private static void OnTextVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TextProgressBar progressBar = (TextProgressBar)d;
            if (progressBar.ProgressText != null)
            {
                if ((bool)e.NewValue)
                {
                    progressBar.ProgressText.Visibility = Visibility.Visible;
                }
                else
                {
                    progressBar.ProgressText.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        ///     Called when progress bar value was changed.
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        protected override void OnValueChanged(double oldValue, double newValue)
        {
            base.OnValueChanged(oldValue, newValue);

            this.IsIndicatorOverText = this.IsBoundsIntersect(this.ProgressText, this.ProgressIndicator);
        }
    }
}
