/*
 * Contract for subscribing to a parsing view model and to task view models.
 */
namespace VideoDownloader.ViewModels
{
  public interface ISubscriber
  {
    void SubscribeToParsingViewModel(ParsingViewModel parsingViewModel);

    void SubscribeToTaskViewModels(ITaskViewModel viewModel);
  }
}
