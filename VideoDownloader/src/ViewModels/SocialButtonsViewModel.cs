namespace VideoDownloader.ViewModels
{
    /// <summary>The main window's social links; it holds nothing the window binds yet.</summary>
    public class SocialButtonsViewModel : ViewModelBase
    {
    }
}
