/*
 * Builds the speed-limit choices offered around a current speed, where 0 means unlimited and is
 * shown as the localized unlimited text. Setting the current speed, as a number or as text,
 * rebuilds the numeric list and raises CollectionChanged, but only when the value actually
 * changes. GetList turns the numeric list into strings headed by the unlimited text and an empty
 * entry. A limited speed gets rounded steps above and below it, and unlimited gets fixed hundreds
 * from 1000 down to 100. The static converters map between numbers and text for both speed limits
 * and download-count limits.
 */
namespace VideoDownloader.Services
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Resources;

    public class DynamicSpeedLimitList
    {
        #region Fields

        /// <summary>
        /// Kept in descending order: values above the current speed are inserted at the front and
        /// values below it are appended.
        /// </summary>
        private List<int> _speedLimits;

        private int _currentSpeed;

        /// <summary>
        /// This cursor and the next one are reset to the current speed by AddElements, and each
        /// step moves them further up or down.
        /// </summary>
        private int _newSLimitElementBeforeCurrent;

        private int _newSLimitElementAfterCurrent;

        /// <summary>
        /// Base step sizes, each multiplied by the band factor from GetModifiedDelta. Their order
        /// matters, because each step rounds from where the previous step left the cursor.
        /// </summary>
        private List<int> _deltasForSpeedLimitCollection;
        #endregion

        #region Properties

        /// <summary>
        /// Goes through the string form in both directions, so 0 reads back as 0 by way of the
        /// unlimited text, and the setter passes through the string setter's change check.
        /// </summary>
        public int CurrentSpeedLimit
        {
            get
            {
                return StringToIntSpeedLimitsConverter(this.CurrentSpeedLimitString);
            }

            set
            {
                this.CurrentSpeedLimitString = IntToStringSpeedLimitsConverter(value);
            }
        }

        public string CurrentSpeedLimitString
        {
            get
            {
                return IntToStringSpeedLimitsConverter(this._currentSpeed);
            }

            set
            {
                // Text that is neither a number nor the unlimited text converts to 0, so it sets
                // the speed to unlimited.
                int speed = StringToIntSpeedLimitsConverter(value);
                // An unchanged value skips both the rebuild and the CollectionChanged event.
                if (speed == this._currentSpeed)
                {
                    return;
                }

                this._currentSpeed = speed;
                this.ChangeSpeedLimitCollection();
                this.OnCollectionChanged();
            }
        }

        public static string DownloadsUnlimitedString { get { return Resources.Unlimited; } }
        public static string SpeedUnlimitedString { get { return Resources.Unlimited; } }

        #endregion

        #region Constructors and Destructors

        public DynamicSpeedLimitList(string currentSpeed)
        {
            this._speedLimits = new List<int>();
            this._deltasForSpeedLimitCollection = new List<int>() { 1, 1, 5, 10, 25, 50 };
            // A start value that cannot be parsed gives 0, which means unlimited. No event is
            // raised here.
            this._currentSpeed = StringToIntSpeedLimitsConverter(currentSpeed);
            this.ChangeSpeedLimitCollection();
        }

        #endregion

        #region Public Methods and Operators


        /// <summary>
        /// Each call returns a new ObservableCollection, so collections returned earlier do not
        /// follow later changes.
        /// </summary>
        public ObservableCollection<string> GetList(int currentSpeed)
        {
            var currentSpeedCollection = new List<int>();
            currentSpeedCollection.Add(currentSpeed);
            this.CurrentSpeedLimit = currentSpeed;
            return CreateStringCollection(this._speedLimits);
        }

        public ObservableCollection<string> GetList(string currentSpeed)
        {
            return this.GetList(StringToIntSpeedLimitsConverter(currentSpeed));
        }

        public ObservableCollection<string> GetList()
        {
            return CreateStringCollection(this._speedLimits);
        }

        #endregion

        #region Methods
        /// <summary>
        /// Moves the lower cursor down to the next multiple of delta strictly below it. For
        /// example, 98 with delta 5 has remainder 3 and becomes 95, and 95 with delta 5 becomes 90.
        /// Values that are duplicates or not above zero are not added.
        /// </summary>
        private void AddElementAfterCurrent(int delta)
        {
            int remainder = this._newSLimitElementAfterCurrent % delta;
            this._newSLimitElementAfterCurrent -= remainder == 0 ? delta : remainder;
            if (!this._speedLimits.Contains(this._newSLimitElementAfterCurrent) && this._newSLimitElementAfterCurrent > 0)
            {
                this._speedLimits.Add(this._newSLimitElementAfterCurrent);
            }
        }

        /// <summary>
        /// Moves the upper cursor up to the next multiple of delta strictly above it, so 102 with
        /// delta 5 becomes 105. Inserting at the front keeps the list descending.
        /// </summary>
        private void AddElementBeforeCurrent(int delta)
        {
            int remainder = this._newSLimitElementBeforeCurrent % delta;
            this._newSLimitElementBeforeCurrent += remainder == 0 ? delta : (delta - remainder);
            if (!this._speedLimits.Contains(this._newSLimitElementBeforeCurrent))
            {
                this._speedLimits.Insert(0,this._newSLimitElementBeforeCurrent);
            }
        }

        /// <summary>
        /// Worked example: speed 100 has factor 1, and the steps 1, 1, 5, 10, 25, 50 give 101, 102,
        /// 105, 110, 125, 150 above and 99, 98, 95, 90, 75, 50 below. The list becomes 150, 125,
        /// 110, 105, 102, 101, 100, 99, 98, 95, 90, 75, 50.
        /// </summary>
        private void AddElements()
        {
            this._newSLimitElementBeforeCurrent = this._currentSpeed;
            this._newSLimitElementAfterCurrent = this._currentSpeed;
            foreach (var delta in this._deltasForSpeedLimitCollection)
            {
                this.AddElementBeforeCurrent(delta * GetModifiedDelta(this._currentSpeed));
                this.AddElementAfterCurrent(delta * GetModifiedDelta(this._currentSpeed));
            }
        }

        private void ChangeSpeedLimitCollection()
        {
            if (this.IsUnlimited())
            {
                this.SetSpeedLimitCollection();
                return;
            }

            this.UpdateSpeedLimitCollection();
        }

        /// <summary>
        /// The two inserts at index 0 run in reverse order, so the unlimited text ends up first,
        /// then the empty entry, then the numbers.
        /// </summary>
        private ObservableCollection<string> CreateStringCollection(List<int> speedLimits)
        {
            var stringCollection = new ObservableCollection<string>();
            foreach (var sl in speedLimits.ConvertAll<string>(IntToStringSpeedLimitsConverter))
            {
                stringCollection.Add(sl);
            }

            stringCollection.Insert(0, string.Empty);
            stringCollection.Insert(0, SpeedUnlimitedString);
            return stringCollection;
        }

        /// <summary>
        /// Picks a band factor: up to 100 gives 1, up to 500 gives 5, up to 1000 gives 10, up to
        /// 3000 gives 20, and anything above gives 50. For example, 800 gives steps of 10, 10, 50,
        /// 100, 250, 500.
        /// </summary>
        private int GetModifiedDelta(int currentSpeed)
        {
            if (currentSpeed <= 100)
            {
                return 1;
            }
            if (currentSpeed <= 500)
            {
                return 5;
            }
            if (currentSpeed <= 1000)
            {
                return 10;
            }
            if (currentSpeed <= 3000)
            {
                return 20;
            }
            
            return 50;
        }

        public static string IntToStringDownloadsLimitsConverter(int value)
        {
            return (value == 0) ? DownloadsUnlimitedString : value.ToString();
        }

        public static string IntToStringSpeedLimitsConverter(int value)
        {
            return (value == 0) ? SpeedUnlimitedString : value.ToString();
        }

        private static bool IsDownloadsUnlimited(string value)
        {
            return string.Equals(value, DownloadsUnlimitedString, System.StringComparison.InvariantCultureIgnoreCase);
        }

        private static bool IsSpeedUnlimited(string value)
        {
            return string.Equals(value, SpeedUnlimitedString, System.StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// True for a current speed of 0, which converts to the unlimited text.
        /// </summary>
        public bool IsUnlimited()
        {
            return IsSpeedUnlimited(IntToStringSpeedLimitsConverter(this._currentSpeed));
        }

        public delegate void CollectionChangedEventHandler();

        public event CollectionChangedEventHandler CollectionChanged;

        private void OnCollectionChanged()
        {
            // Copying the handler before the null check means an unsubscribe on another thread
            // between the check and the call cannot leave a null to invoke.
            CollectionChangedEventHandler tmpHandler = CollectionChanged;
            if (tmpHandler != null)
            {
                tmpHandler();
            }
        }


        /// <summary>
        /// Used for unlimited: 1000, 900, and so on down to 100, descending like the limited list.
        /// </summary>
        private void SetSpeedLimitCollection()
        {
            this._speedLimits = new List<int>();

            for (int i = 10; i >= 1; i--)
            {
                this._speedLimits.Add(i * 100);
            }
        }

        /// <summary>
        /// A case-insensitive match on the unlimited text, or any conversion failure such as
        /// non-numeric text or overflow, gives 0.
        /// </summary>
        public static int StringToIntDownloadsLimitsConverter(string value)
        {
            if (IsDownloadsUnlimited(value))
            {
                return 0;
            }
            try
            {
                return System.Convert.ToInt32(value);
            }
            catch (System.Exception)
            {
                return 0;
            }
        }

        public static int StringToIntSpeedLimitsConverter(string value)
        {
            if (IsSpeedUnlimited(value))
            {
                return 0;
            }
            try
            {
                return System.Convert.ToInt32(value);
            }
            catch (System.Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Starts from the current speed alone so that AddElements can place the steps on either
        /// side of it.
        /// </summary>
        private void UpdateSpeedLimitCollection()
        {
            this._speedLimits = new List<int>();
            this._speedLimits.Add(this._currentSpeed);
            this.AddElements();
        }

        #endregion
    }
}
