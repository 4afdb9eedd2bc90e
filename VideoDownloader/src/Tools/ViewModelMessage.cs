namespace VideoDownloader.Tools
{
    /// <summary>
    /// Messages of the mediator. Where a message is sent under one name and listened for under
    /// another, both names are one value.
    /// </summary>
    public enum ViewModelMessage
    {
        Notify,
        MainViewShowed = Notify,
        SetAutomationViewModel,
        MainViewModelRegistered = SetAutomationViewModel,
        SetParameterCollapseViewModel,
        AutomationViewModelRegistered = SetParameterCollapseViewModel,
        ConfirmNewAccountAddition,
        AccountAdditionConfirmed = ConfirmNewAccountAddition,
        ConfirmAccountEditing,
        EditAccountConfirmed = ConfirmAccountEditing,
        CancelAccountEditing,
        EditAccountCancelled = CancelAccountEditing,
        EditAccountEnd,
        AccountChanged = EditAccountEnd,
        CancelNewAccountAddition,
        RelocateDownloadView,
        ActivateMainWindow,
        MainWindowControlClicked,
        RepositionTaskPopup,
        RepositionSettingsPopup,
        CloseAllRequest,
        CloseAllDropOuts,
        CloseDropOut,
        AutomationOutputFolderChanged,
        ScrollToItem,
        SelectedTaskChanged,
        ApplicationShutdown
    }
}
