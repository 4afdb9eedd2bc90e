namespace VideoDownloader.CustomControls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    ///     Class for a checkable button, that changes star image on this button.
    /// </summary>
    public class FavouritesButton : Button
    {
        /// <summary>Part's\templates' name - star`s image.</summary>
        private const string PartImageStar = "imageStar";

        /// <summary>
        ///     IsFavourite property identifier
        /// </summary>
        public static readonly DependencyProperty IsFavouriteProperty =
            DependencyProperty.Register("IsFavourite", typeof(bool), typeof(FavouritesButton), 
            new PropertyMetadata(false, OnIsFavouritePropertyChanged));

        /// <summary>
        ///     IsFavouriteChanged event id.
        /// </summary>
        public static readonly RoutedEvent IsFavouritePropertyEvent = EventManager.RegisterRoutedEvent(
            "IsFavouriteChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(FavouritesButton));
       
        /// <summary>
        ///     StarToFavouritesToolTip dependency property id.
        /// </summary>
        public static readonly DependencyProperty StarToFavToolTipProperty =
            DependencyProperty.Register("StarToFavToolTip", typeof(string), typeof(FavouritesButton), 
            new PropertyMetadata());

        /// <summary>
        ///     StarFromFavouritesToolTip dependency property id
        /// </summary>
        public static readonly DependencyProperty StarFromFavToolTipProperty =
            DependencyProperty.Register("StarFromFavToolTip", typeof(string), typeof(FavouritesButton), 
            new PropertyMetadata());

        /// <summary>Star image.</summary>
        private Image starImage;

        /// <summary>Gets or sets star`s Image container.</summary>
        internal Image ImageStar
        {
            get
            {
                return this.starImage;
            }

            set
            {
                this.starImage = value;
            }
        }

        /// <summary>
        ///     Gets or sets a value that indicates the star button's state.
        /// </summary>
        public bool IsFavourite
        {
            get
            {
                return (bool)this.GetValue(IsFavouriteProperty);
            }

            set
            {
                this.SetValue(IsFavouriteProperty, value);
            }
        }

        /// <summary>
        ///     Gets or sets tool tip (text), that will be on this button when it is
        ///     checked and needs to be unchecked.
        /// </summary>
        public string StarFromFavToolTip
        {
            get
            {
                return (string)this.GetValue(StarFromFavToolTipProperty);
            }
            
            set
            {
                this.SetValue(StarFromFavToolTipProperty, value);
            }
        }

        /// <summary>
        ///     Gets or sets tool tip (text), that will be on this button when it is
        ///     unchecked and needs to be checked.
        /// </summary>
        public string StarToFavToolTip
        {
            get
            {
                return (string)this.GetValue(StarToFavToolTipProperty);
            }
            
            set
            {
                this.SetValue(StarToFavToolTipProperty, value);
            }
        }

        /// <summary>
        ///     IsFavourite property changed handler.
        /// </summary>
        /// <param name="d">Dependency object.</param>
        /// <param name="e">Event arguments.</param>
        private static void OnIsFavouritePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        ///     Handles the MouseDown event of the ImageStar button.
        /// </summary>
        /// <param name="sender">Parameter is not used.</param>
        /// <param name="e">Parameter is not used.</param>
        private void ImageStar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!this.IsFavourite)
            {
                this.IsFavourite = true;
                if (this.StarFromFavToolTip != null)
                {
                    this.ImageStar.ToolTip = this.StarFromFavToolTip;
                }
            }
            else
            {
                this.IsFavourite = false;
                if (this.StarToFavToolTip != null)
                {
                    this.ImageStar.ToolTip = this.StarToFavToolTip;
                }
            }

            this.IsFavouriteEvent();
            e.Handled = true;
        }

        /// <summary>
        ///     IsFavourite trigger event.
        /// </summary>
        public event RoutedEventHandler IsFavouriteChanged
        {
            add
            {
                this.AddHandler(IsFavouritePropertyEvent, value);
            }

            remove
            {
                this.RemoveHandler(IsFavouritePropertyEvent, value);
            }
        }

        /// <summary>
        ///     Trigger IsFavourite event.
        /// </summary>
        public void IsFavouriteEvent()
        {
            this.RaiseEvent(new RoutedEventArgs(IsFavouritePropertyEvent));
        }

        /// <summary>
        ///     Invokes OnApplyTemplate event.
        /// </summary>
        public override void OnApplyTemplate()
        {
            this.ImageStar = this.GetTemplateChild(PartImageStar) as Image;
            this.ImageStar.MouseDown += this.ImageStar_MouseDown;
            if (!this.IsFavourite)
            {
                if (this.StarToFavToolTip != null)
                {
                    this.ImageStar.ToolTip = this.StarToFavToolTip;
                }
            }
            else
            {
                if (this.StarFromFavToolTip != null)
                {
                    this.ImageStar.ToolTip = this.StarFromFavToolTip;
                }
            }
        }
    }
}
