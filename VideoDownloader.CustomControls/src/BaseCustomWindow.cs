/*
 * Provides a base window whose template may supply a close button and a decorator, and which can
 * play storyboards when it is shown and when it closes. OnApplyTemplate finds both parts,
 * registers the decorator under its part name, loads the show and hide storyboards for the chosen
 * AnimationType values, and hooks SourceInitialized so the show storyboard plays once the window
 * has a native handle. Closing goes through AnimatedClose. It runs BeforeCloseCommand, plays the
 * hide storyboard when there is one, and then calls Close and AfterCloseCommand, either at once or
 * from the storyboard's Completed handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace VideoDownloader.CustomControls
{
  public class BaseCustomWindow : Window
  {
    #region Protected Fields

    /// <summary>
    /// The template part names are looked up in OnApplyTemplate. The decorator name is also
    /// registered in the window's name scope, so storyboards can target the decorator by that name.
    /// </summary>
    protected const string PART_CLOSE_BUTTON = "PART_CloseButton";
    protected const string PART_DECORATOR = "PART_Decorator";

    #endregion

    #region Public Fields

    /// <summary>
    /// Defaults to true. The change callback only affects a close button already taken from the
    /// template, so OnApplyTemplate applies the current value to a newly found button itself.
    /// </summary>
    public static readonly DependencyProperty HasCloseButtonProperty = DependencyProperty.Register("HasCloseButton",
        typeof(bool), typeof(BaseCustomWindow), new PropertyMetadata(true, OnHasCloseButtonChanged));

    /// <summary>
    /// Both close commands are executed directly with the window as parameter, without consulting
    /// CanExecute. BeforeCloseCommand runs before any hide animation, and AfterCloseCommand runs
    /// after Close.
    /// </summary>
    public static readonly DependencyProperty BeforeCloseCommandProperty = DependencyProperty.Register(
        "BeforeCloseCommand", typeof(ICommand), typeof(BaseCustomWindow));

    public static readonly DependencyProperty AfterCloseCommandProperty = DependencyProperty.Register(
        "AfterCloseCommand", typeof(ICommand), typeof(BaseCustomWindow));

    /// <summary>
    /// Changing either animation type rebuilds the matching storyboard at once through
    /// GetAnimation. None yields null, which turns that animation off.
    /// </summary>
    public static readonly DependencyProperty ShowAnimationTypeProperty =
      DependencyProperty.Register("ShowAnimationType", typeof(AnimationType), typeof(BaseCustomWindow),
      new PropertyMetadata(AnimationType.None, OnShowAnimationTypeChanged));

    public static readonly DependencyProperty HideAnimationTypeProperty =
      DependencyProperty.Register("HideAnimationType", typeof(AnimationType), typeof(BaseCustomWindow),
      new PropertyMetadata(AnimationType.None, OnHideAnimationTypeChanged));

    #endregion

    #region Public Properties

    public ICommand AfterCloseCommand
    {
      get { return (ICommand)GetValue(AfterCloseCommandProperty); }
      set { SetValue(AfterCloseCommandProperty, value); }
    }

    public ICommand BeforeCloseCommand
    {
      get { return (ICommand)GetValue(BeforeCloseCommandProperty); }
      set { SetValue(BeforeCloseCommandProperty, value); }
    }

    protected ButtonBase CloseButton { get; set; }

    protected Decorator Decorator { get; set; }

    public bool HasCloseButton
    {
      get { return (bool)GetValue(HasCloseButtonProperty); }
      set { SetValue(HasCloseButtonProperty, value); }
    }

    protected Storyboard HideAnimation { get; set; }

    public AnimationType HideAnimationType
    {
      get { return (AnimationType)GetValue(HideAnimationTypeProperty); }
      set { SetValue(HideAnimationTypeProperty, value); }
    }

    protected Storyboard ShowAnimation { get; set; }

    public AnimationType ShowAnimationType
    {
      get { return (AnimationType)GetValue(ShowAnimationTypeProperty); }
      set { SetValue(ShowAnimationTypeProperty, value); }
    }

    #endregion

    #region AnimatedClose

    /// <summary>
    /// The close button and any external caller should use this instead of Close, so that both
    /// commands and the hide animation take part.
    /// </summary>
    public void AnimatedClose()
    {
      if (BeforeCloseCommand != null)
      {
        BeforeCloseCommand.Execute(this);
      }

      if (HideAnimation != null && HideAnimationType != AnimationType.None)
      {
        // Removing the handler before adding it keeps a single Completed handler on the storyboard
        // when AnimatedClose is called more than once.
        HideAnimation.Completed -= WindowHideAnimationCompleted;
        HideAnimation.Completed += WindowHideAnimationCompleted;
        BeginStoryboard(HideAnimation);
      }
      else
      {
        // With no storyboard, or with type None, the window closes here and AfterCloseCommand runs
        // synchronously. Otherwise both steps wait for WindowHideAnimationCompleted.
        Close();
        if (AfterCloseCommand != null)
        {
          AfterCloseCommand.Execute(this);
        }
      }
    }

    #endregion

    #region BaseCustomWindowSourceInitialized

    /// <summary>
    /// The show storyboard plays only when the decorator part exists, since the storyboard is
    /// looked up for use against the registered decorator name.
    /// </summary>
    private void BaseCustomWindowSourceInitialized(object sender, EventArgs e)
    {
      if (ShowAnimation != null
          && ShowAnimationType != AnimationType.None
          && Decorator != null)
      {
        BeginStoryboard(ShowAnimation);
      }
    }

    #endregion

    #region CloseButtonClick

    private void CloseButtonClick(object sender, RoutedEventArgs e)
    {
      AnimatedClose();
      // Marking the event handled stops the Click from routing further up the tree.
      e.Handled = true;
    }

    #endregion

    #region GetAnimation

    /// <summary>
    /// Returns a clone of the storyboard resource named for this type and usage. It returns null
    /// for None, for an empty name or for a resource that is not found. Cloning gives this window
    /// its own modifiable storyboard, so the Completed handlers attached in AnimatedClose stay off
    /// the shared resource.
    /// </summary>
    protected Storyboard GetAnimation(AnimationType animationType, AnimationUsage animationUsage)
    {
      if (animationType != AnimationType.None)
      {
        string animationName = animationType.GetAnimationName(animationUsage);

        if (string.IsNullOrEmpty(animationName))
        {
          return null;
        }

        var animation = (Storyboard)TryFindResource(animationName);

        if (animation != null)
        {
          return animation.Clone();
        }
      }

      return null;
    }

    #endregion

    #region InitializeAnimation

    /// <summary>
    /// Without a decorator nothing is registered and the storyboards keep their current values.
    /// </summary>
    private void InitializeAnimation()
    {
      if (Decorator == null)
      {
        return;
      }

      // The registration must come before any storyboard begins, or storyboards that target this
      // name cannot resolve it.
      RegisterName(PART_DECORATOR, Decorator);

      if (ShowAnimationType != AnimationType.None)
      {
        ShowAnimation = GetAnimation(ShowAnimationType, AnimationUsage.ShowWindow);
      }

      if (HideAnimationType != AnimationType.None)
      {
        HideAnimation = GetAnimation(HideAnimationType, AnimationUsage.HideWindow);
      }
    }

    #endregion

    #region OnApplyTemplate

    public override void OnApplyTemplate()
    {
      // Detach from the previous close button before the template parts are replaced, so an old
      // button no longer closes the window.
      UnsubscribeFromTemplatePartsEvents();

      base.OnApplyTemplate();

      CloseButton = GetTemplateChild(PART_CLOSE_BUTTON) as ButtonBase;
      if (CloseButton != null)
      {
        CloseButton.Visibility = !HasCloseButton ? Visibility.Collapsed : Visibility.Visible;
      }

      Decorator = GetTemplateChild(PART_DECORATOR) as Decorator;

      InitializeAnimation();

      SourceInitialized += BaseCustomWindowSourceInitialized;

      SubscribeToTemplatePartsEvents();
    }

    #endregion

    #region OnHasCloseButtonChanged

    private static void OnHasCloseButtonChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var window = (BaseCustomWindow)d;

      if (window.CloseButton != null)
      {
        window.CloseButton.Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed;
      }
    }


    #endregion

    #region OnHideAnimationTypeChanged

    private static void OnHideAnimationTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var window = (BaseCustomWindow)d;
      AnimationType animationType = (AnimationType)e.NewValue;

      window.HideAnimation = window.GetAnimation(animationType, AnimationUsage.HideWindow);
    }

    #endregion

    #region OnShowAnimationTypeChanged

    private static void OnShowAnimationTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var window = (BaseCustomWindow)d;

      AnimationType animationType = (AnimationType)e.NewValue;
      window.ShowAnimation = window.GetAnimation(animationType, AnimationUsage.ShowWindow);
    }

    #endregion

    #region SubscribeToTemplatePartsEvents

    protected virtual void SubscribeToTemplatePartsEvents()
    {
      if (CloseButton != null)
      {
        CloseButton.Click += CloseButtonClick;
      }
    }

    #endregion

    #region UnsubscribeFromTemplatePartsEvents

    protected virtual void UnsubscribeFromTemplatePartsEvents()
    {
      if (CloseButton != null)
      {
        CloseButton.Click -= CloseButtonClick;
      }
    }

    #endregion

    #region WindowHideAnimationCompleted

    /// <summary>
    /// Virtual so derived windows can change what happens once the hide storyboard ends. The
    /// default closes the window and then runs AfterCloseCommand.
    /// </summary>
    protected virtual void WindowHideAnimationCompleted(object sender, EventArgs e)
    {
      Close();

      if (AfterCloseCommand != null)
      {
        AfterCloseCommand.Execute(this);
      }
    }

    #endregion
  }
}
