/*
 * Shows popup notification windows stacked upward from the bottom-right of the work area, using at
 * most MaxMessagesCount slots. Each message gets a view model and a view, linked in a dictionary
 * so that close requests from the view model can find the window. That entry is dropped when the
 * message reports it has closed. A new message takes the first slot holding a closed message, else
 * a new slot if there is room, else the oldest message's slot, and the slot index sets its height
 * on screen.
 */
namespace VideoDownloader.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Threading;

    using VideoDownloader.CustomControls;
    using VideoDownloader.Enums;
    using VideoDownloader.ViewModels;
    using VideoDownloader.Views;

    using NLog;

    /// <summary>
    /// Gives access to popup messages  queue
    /// Provides support for control opened popup messages.
    /// </summary>
    public static class PopupMessageQueueService
    {
        static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        #region Fields

        /// <summary>
        /// One entry per screen slot, where the index is the stacking position from the bottom.
        /// Closed messages stay in their slots until they are reused.
        /// </summary>
        private static readonly List<PopupMessageViewModel> MessageQueue;
        /// <summary>
        /// Maps each message still open to its window. Entries are removed on MessageClosed.
        /// </summary>
        private static readonly Dictionary<PopupMessageViewModel, PopupMessageView> ViewModelToViewDictionary;

        #endregion

        #region Constructor

        static PopupMessageQueueService()
        {
            MessageQueue = new List<PopupMessageViewModel>();
            ViewModelToViewDictionary = new Dictionary<PopupMessageViewModel, PopupMessageView>();
            // Defaults are four slots and a gap of 3 horizontally and 2 vertically. ClosingTime is
            // not set here, so it stays 0 until assigned.
            MaxMessagesCount = 4;
            BottomLeftIndent = new Size(3, 2);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Width is the gap from the right edge of the work area and Height the gap from the bottom
        /// edge.
        /// </summary>
        public static Size BottomLeftIndent { get; set; }

        /// <summary>
        /// Gets or sets the time taken for the popup message to close.
        /// </summary>
        public static int ClosingTime { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of opened popup  messages.
        /// </summary>
        public static int MaxMessagesCount { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds the specified popup message to the queue.
        /// </summary>
        /// <param name="title">Text of the popup message.</param>
        /// <param name="messageType">Message type enumerated type. Defines the display mode for the popup message.</param>
        /// <param name="isLastTask">Determines is this last task.</param>
        public static void AddMessage(string title, PopupMessageType messageType, string taskFolder, bool isLastTask)
        {
            // A null title becomes an empty string.
            if (string.IsNullOrEmpty(title))
            {
                title = string.Empty;
            }

            // ClosingTime is read when the message is created, so a later change affects only
            // later messages.
            var popupMessageViewModel = new PopupMessageViewModel(messageType, title, TimeSpan.FromMilliseconds(ClosingTime), taskFolder);
            var popupMessageView = new PopupMessageView { DataContext = popupMessageViewModel };

            PopupMessageQueueService.ViewModelToViewDictionary.Add(popupMessageViewModel, popupMessageView);

            popupMessageViewModel.CloseRequest += MessageViewModelCloseRequest;
            // A quick close turns off the hide animation before calling the same AnimatedClose.
            popupMessageViewModel.QuickCloseRequest +=
                (sender) =>
                {
                    popupMessageViewModel.HideAnimationType = AnimationType.None;
                    popupMessageView.AnimatedClose();
                };

            popupMessageViewModel.ShowRequest += (sender) => popupMessageView.Show();
            // This only removes the dictionary entry. The slot is freed through the message's
            // IsClosed flag.
            popupMessageViewModel.MessageClosed += (sender) => ViewModelToViewDictionary.Remove(popupMessageViewModel);

            // Reusing the first closed slot fills gaps from the bottom up.
            for (int i = 0; i < MessageQueue.Count; i++)
            {
                if (MessageQueue[i].IsClosed)
                {
                    MessageQueue[i] = popupMessageViewModel;
                    SetPosition(popupMessageView, i);
                    popupMessageViewModel.Show();
                    return;
                }
            }

            if (MessageQueue.Count < MaxMessagesCount)
            {
                MessageQueue.Add(popupMessageViewModel);
                SetPosition(popupMessageView, MessageQueue.Count - 1);
                popupMessageViewModel.Show();
                return;
            }

            // The queue is full and no message is closed, so the slot with the earliest creation
            // time is taken. If times tie, FindIndex picks the lowest index.
            var dateTime = MessageQueue.Min(message => message.CreationTime);

            int index = MessageQueue.FindIndex(message => message.CreationTime == dateTime);
            MessageQueue[index] = popupMessageViewModel;
            SetPosition(popupMessageView, index);
            popupMessageViewModel.Show();
        }

        /// <summary>
        /// Immediately closes all opened popup messages.
        /// </summary>
        public static void CloseAll()
        {
            // Visits every slot, including messages that are already closed.
            foreach (var popupMessageViewModel in MessageQueue)
            {
                popupMessageViewModel.CloseExecute();
            }
        }

        /// <summary>
        /// The view model raising the request is looked up, and an unknown sender is ignored.
        /// AnimatedClose is marshalled onto the window's dispatcher and waited for. Errors are
        /// logged and rethrown.
        /// </summary>
        private static void MessageViewModelCloseRequest(object sender)
        {
            try
            {
                PopupMessageView popupMessageView;
                if (ViewModelToViewDictionary.TryGetValue((PopupMessageViewModel)sender, out popupMessageView))
                {
                    popupMessageView.Dispatcher.Invoke(DispatcherPriority.Normal,
                    new Action(() => popupMessageView.AnimatedClose()));
                }
            }
            catch (Exception)
            {
                Logger.Info("Popup message closed with error");
                throw;
            }
        }

        public static void QuickCloseAll()
        {
            Logger.Info("Clearing popup messages queue");
            // Like CloseAll, but calls QuickClose on every slot, closed or not.
            foreach (var popupMessageViewModel in MessageQueue)
            {
                popupMessageViewModel.QuickClose();
            }

            Logger.Info("Popup messages queue cleared");
        }

        /// <summary>
        /// Runs on the view's dispatcher because it sets window properties. Slot 0 sits just above
        /// the bottom gap. For example, with a work-area bottom of 1040 and a height of 100, slot 2
        /// gets top 1040 - 300 - 2 = 738. Every slot gets left = right - width - 3.
        /// </summary>
        private static void SetPosition(PopupMessageView messageView, int numberInQueue)
        {
            messageView.Dispatcher.Invoke(
                DispatcherPriority.Normal,
                new Action(
                    () =>
                        {
                            messageView.Left = SystemParameters.WorkArea.Right - messageView.Width - BottomLeftIndent.Width;
                            messageView.Top =
                                SystemParameters.WorkArea.Bottom - ((numberInQueue + 1) * messageView.Height)
                                - BottomLeftIndent.Height;
                        }));
        }

        #endregion
    }
}
