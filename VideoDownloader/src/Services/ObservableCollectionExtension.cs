namespace VideoDownloader.Services
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>Extension methods for the <see cref="ObservableCollection{TSource}"/> type.</summary>
    public static class ObservableCollectionExtension
    {
        #region Public Methods

        /// <summary>
        /// Provides support for the sorting of the observable collection.
        /// </summary>
        /// <typeparam name="TSource">The type of the elements of the sequence.</typeparam>
        /// <param name="source">The elements to sort.</param>
        /// <param name="selector">A function to extract value from the element of the sequence.</param>
        /// <typeparam name="TValue">The type of the elements of the selector extracting value from the element.</typeparam>
        public static void Sort<TSource, TValue>(this ObservableCollection<TSource> source, Func<TSource, TValue> selector)
        {
            for (int i = source.Count - 1; i >= 0; i--)
            {
                for (int j = 1; j <= i; j++)
                {
                    TSource o1 = source.ElementAt(j - 1);
                    TSource o2 = source.ElementAt(j);

                    var value1 = selector(o1);
                    var value2 = selector(o2);

                    if (Comparer<TValue>.Default.Compare(value1, value2) > 0)
                    {
                        source.Move(j - 1, j);
                    }
                }
            }
        }

        #endregion
    }
}
