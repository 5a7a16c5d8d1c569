/*
 * Sorts arrays in place and searches sorted ones, all on inclusive [lo, hi] index ranges.
 * QuickSort partitions around the middle element's value and hands ranges of at most nine elements
 * to InsertSort, while BinarySearch needs a range sorted ascending by the same comparer. Overloads
 * without a comparer use Comparer<T>.Default, and the shortest ones span the array's whole bounds.
 */
using System.Collections.Generic;

public static class UESort<T>
{
    public static void InsertSort(ref T[] list, int lo, int hi, IComparer<T> comparer)
    {
        // Each pass swaps the largest element of [lo, hi] into hi and shrinks hi by one, so the
        // sorted tail grows from the right.
        while (hi >= lo)
        {
            int pos = lo;
            for (int i = lo; i <= hi; ++i)
            {
                if (comparer.Compare(list[i], list[pos]) > 0)
                    pos = i;
            }
            T temp = list[pos];
            list[pos] = list[hi];
            list[hi] = temp;
            --hi;
        }
    }

    public static void InsertSort(ref T[] list, int lo, int hi)
    {
        InsertSort(ref list, lo, hi, Comparer<T>.Default);
    }

    public static void InsertSort(ref T[] list)
    {
        InsertSort(ref list, list.GetLowerBound(0), list.GetUpperBound(0));
    }

    public static void QuickSort(ref T[] list, int lo, int hi, IComparer<T> comparer)
    {
        if (hi <= lo)
            return;

        // Nine or fewer elements, e.g. lo=10, hi=18, are sorted directly.
        if (hi - lo <= 8)
        {
            InsertSort(ref list, lo, hi, comparer);
            return;
        }

        int i = lo;
        int j = hi;
        // The pivot value is copied before any swap, so moving its slot leaves the partition
        // intact.
        T val = list[lo + ((hi-lo) >> 1)];

        while (i <= j)
        {
            while (i < hi && comparer.Compare(list[i], val) < 0)
            {
                ++i;
            }
            while (j > lo && comparer.Compare(val, list[j]) < 0)
            {
                --j;
            }
            if (i <= j)
            {
                T temp = list[i];
                list[i] = list[j];
                list[j] = temp;
                ++i;
                --j;
            }
        }

        // After the indices cross, [lo, j] holds values not above the pivot and [i, hi] values not
        // below it.
        if (lo < j)
            QuickSort(ref list, lo, j, comparer);
        if (i < hi)
            QuickSort(ref list, i, hi, comparer);
    }

    public static void QuickSort(ref T[] list, int lo, int hi)
    {
        QuickSort(ref list, lo, hi, Comparer<T>.Default);
    }

    public static void QuickSort(ref T[] list)
    {
        QuickSort(ref list, list.GetLowerBound(0), list.GetUpperBound(0));
    }

    public static int BinarySearch(T[] list, int lo, int hi, T find, IComparer<T> comparer)
    {
        while (lo <= hi)
        {
            // Halving the difference avoids overflowing lo + hi; lo=0, hi=9 gives m=4.
            int m = lo + ((hi - lo) >> 1);
            int result = comparer.Compare(list[m], find);
            if (result == 0)
            {
                return m;
            }
            else if (result < 0)
            {
                lo = m + 1;
            }
            else
            {
                hi = m - 1;
            }
        }
        // With duplicates, any matching index may be returned.
        return -1;
    }

    public static int BinarySearch(T[] list, int lo, int hi, T find)
    {
        return BinarySearch(list, lo, hi, find, Comparer<T>.Default);
    }

    public static int BinarySearch(T[] list, T find)
    {
        return BinarySearch(list, list.GetLowerBound(0), list.GetUpperBound(0), find);
    }
}
