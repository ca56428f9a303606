/*
 * Two bubble sorts: one orders an int array ascending, the other reorders any list by swapping
 * neighbours whenever the comparison returns true. TestBubble runs the generic form on a small
 * array.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ZGrammar
{
    private static Func<int, int, bool> ga;
    //1 创建委托实例1，接受带一个泛型的方法  
    
    public static void TestBubble()
    {
        int[] arrs = new int[]{1,2,5,4};
        // Swapping when left < right sorts descending: {1,2,5,4} becomes {2,5,4,1}, then
        // {5,4,2,1}, and a third pass with no swap ends it.
        ZGrammar.BubbleSort(arrs,delegate(int t1, int t2) { return t1<t2; });
    }

    //冒泡排序
    private static void BubbleSort(int[] arr)
    {
        bool swapped = true;

        // Passes repeat until one makes no swap; an empty or one-element array ends after a single
        // pass.
        do
        {
            swapped = false;
            for (int i = 0; i < arr.Length - 1; i++)
            {
                if (arr[i] > arr[i + 1])
                {
                    int temp = arr[i];
                    arr[i] = arr[i + 1];
                    arr[i + 1] = temp;
                    swapped = true;
                }
            }
        } while (swapped);
    }
    //冒泡排序
    private static void BubbleSort<T>(IList<T> arr, Func<T, T, bool> comparison)
    {
        bool swapped = true;

        do
        {
            swapped = false;
            for (int i = 0; i < arr.Count - 1; i++)
            {
                // A true result means the pair is out of order and gets swapped.
                if (comparison(arr[i], arr[i+1]))
                {
                    T temp = arr[i];
                    arr[i] = arr[i + 1];
                    arr[i + 1] = temp;
                    swapped = true;
                }
            }
        } while (swapped);
    }
}
