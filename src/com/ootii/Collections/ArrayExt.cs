using System;

namespace com.ootii.Collections
{
    /// <summary>
    /// Provides some common extensions for arrays in an attempt
    /// to bring Linq functionality
    /// </summary>
    public static class ArrayExt
    {
        /// <summary>
        /// Removes the element at the given index, shrinking the array by one
        /// </summary>
        /// <typeparam name="T">Type of the array</typeparam>
        /// <param name="rSource">Array that will be modified</param>
        /// <param name="rIndex">Index of the element to remove</param>
        public static void RemoveAt<T>(ref T[] rSource, int rIndex)
        {
            // For an empty array, there is nothing to do
            if (rSource.Length == 0) { return; }

            // Make sure we're working with valid indexes
            if (rIndex < 0 || rIndex >= rSource.Length) { return; }

            // Create the new array
            T[] lTemp = new T[rSource.Length - 1];
            
            // Copy values up to the index we're removing
            if (rIndex > 0) { System.Array.Copy(rSource, 0, lTemp, 0, rIndex); }

            // Copy values after the index we're removing
            if (rIndex < (rSource.Length - 1)) { System.Array.Copy(rSource, rIndex + 1, lTemp, rIndex, rSource.Length - rIndex - 1); }

            // Copy over the original
            rSource = lTemp;
        }


        /// <summary>
        /// Sorts an array based on the comparison function passed in
        /// </summary>
        /// <typeparam name="T">Type of the array to sort</typeparam>
        /// <param name="rSource">Array that will be modified</param>
        /// <param name="rComparison">Sort function that returns a >0 for value A > B, =0 A == B, <0 A < B</param>
        public static void Sort<T>(this T[] rSource, Comparison<T> rComparison)
        {
            // Only arrays with 2+ elements need to be sorted
            if (rSource.Length <= 1) { return; }
            
            // Use Array.Sort to do the sorting
            System.Array.Sort(rSource, rComparison);
        }

        /// <summary>
        /// Determines if an array contains a specific value
        /// </summary>
        /// <typeparam name="T">Type of the array to search</typeparam>
        /// <param name="rArray">Array to search</param>
        /// <param name="rValue">Value to search for</param>
        /// <returns>Whether the value exists in the array</returns>
        public static bool Contains<T>(this T[] rArray, T rValue)
        {
            // Use Array.Exists to find the matching item
            return Array.Exists<T>(rArray, delegate(T item) { return Equals(item, rValue); });
        }
    }
}
