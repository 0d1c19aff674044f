/*
 * Sorts a List of Node in place by ascending distance over an inclusive index range, running as
 * soon as it is constructed.
 */
using UnityEngine;
using System.Collections.Generic;

public class InsertionSort {

	private List<Node> comparisionArray;

	public InsertionSort(List<Node> comparisionArray, int leftIndex, int rightIndex){
		this.comparisionArray = comparisionArray;
		Sort(comparisionArray,leftIndex,rightIndex);
	}

	private void Sort(List<Node> sequence, int leftIndex, int rightIndex){
		for (int i = leftIndex + 1; i < rightIndex + 1; i++)
		{
			for (int index = i; index > leftIndex; index--)
			{
				// Only a strictly smaller distance moves an item back, so equal distances keep
				// their order.
				if (sequence[index].distance < sequence[index - 1].distance)
				{
					sequence = Swap(index,index - 1, sequence);
				} else {break;}
			}
		}
	}

	private List<Node> Swap(int index1, int index2, List<Node> sequence){
		Node temp = sequence[index1];
		sequence[index1] = sequence[index2];
		sequence[index2] = temp;
		return sequence;
	}

	/// <summary>
	/// Returns the same list object that was passed in, now sorted over the given range.
	/// </summary>
	public List<Node> GetSortedArray(){
		return comparisionArray;
	}
}
