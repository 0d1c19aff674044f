/*
 * Sorts a List of Node in place by ascending distance as soon as it is constructed. With modified
 * false it runs a quicksort with a random pivot moved to the front. With modified true, lists
 * under 11 items go to InsertionSort and longer ones to a quicksort whose pivot is a median of
 * three placed next to the end. Both partitions scan until the pointers are adjacent, place the
 * pivot, then recurse on each side. GetSorted returns the same list object, and GetSortingType
 * names the variant chosen.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuickSort {

	private List<Node> comparisionArray;
	private bool modified;

	public QuickSort(List<Node> comparisionArray, bool modified){
		this.comparisionArray = comparisionArray;
		this.modified = modified;
		if (modified){
			// Only the whole list's size is checked; the recursive parts of the modified sort do
			// not switch to insertion sort.
			if (comparisionArray.Count < 11){
				InsertionSort ins = new InsertionSort(comparisionArray,0,comparisionArray.Count - 1);
				comparisionArray = ins.GetSortedArray();
			} else {
				comparisionArray = ModifiedQuickSort(comparisionArray,0,comparisionArray.Count - 1);
			}
		} else {
			comparisionArray = InplaceQuickSort(comparisionArray,0,comparisionArray.Count - 1);
		}
	}
	
	private List<Node> InplaceQuickSort(List<Node> sequence, int leftIndex, int rightIndex){

		System.Random rnd = new System.Random();
		// length is one less than the item count, so 1 means two items, swapped if out of order,
		// and 0 or less means nothing to sort.
		int length = rightIndex - leftIndex;

		if (length == 1){
			if (sequence[leftIndex].distance > sequence[rightIndex].distance){
				sequence = Swap(rightIndex, leftIndex, sequence);
			}
			return sequence;
		} else if (length <= 1){
			
			return sequence;
		}

		// Next(length - 1) returns 0 to length - 2, so the pivot is never one of the last two
		// items. For example, the range 0 to 4 picks from indices 0, 1 or 2.
		int pivotIndex = rnd.Next(length - 1) + leftIndex;
		Node pivot = sequence[pivotIndex];
		sequence[pivotIndex] = sequence[leftIndex]; //switch pivot and start
		sequence[leftIndex] = pivot;
		
		int left = leftIndex + 1;
		int right = rightIndex;
		
		bool shouldLeftMove = true;
		bool shouldRightMove = true;
		bool pointersMet = false;
		while (left != right && pointersMet == false)
		{
			if (shouldLeftMove)
			{
				// The left pointer stops at a distance equal to or above the pivot's, and the
				// right pointer at a distance below it; when both have stopped, the pair is
				// swapped.
				if (sequence[left].distance > pivot.distance)
				{
					shouldLeftMove = false;
				}
				else if (sequence[left].distance == pivot.distance)
				{
					shouldLeftMove = false;
				} else {
					// The pointers never cross; once they are adjacent, pointersMet stops the scan.
					if (left + 1 < right)
					{
						left = left + 1;
					} else {pointersMet = true;}
				}
			}
			if (shouldRightMove)
			{
				if (sequence[right].distance < pivot.distance)
				{
					shouldRightMove = false;
				} else {
					if (right - 1 > left){
						right = right - 1;
					} else {pointersMet = true;}
				}
			}
			if (!shouldLeftMove && !shouldRightMove){
				sequence = Swap(left,right, sequence);
				shouldLeftMove = true; shouldRightMove = true;
				if (left + 1 < right)
				{
					left = left + 1;
				}else {pointersMet = true;}
				if (right - 1 > left){
					right = right - 1;
				}
			}
		}
		
		int pivot_location;
		// The pivot goes just before left if the item there is larger, at right if the item there
		// is smaller, and otherwise at left.
		if (sequence[leftIndex].distance < sequence[left].distance)
		{
			pivot_location = left - 1;
		} else if (sequence[leftIndex].distance > sequence[right].distance){
			pivot_location = right;
		} else {
			pivot_location = left;
		}
		
		sequence[leftIndex] = sequence[pivot_location]; //switch pivot back
		sequence[pivot_location] = pivot;
		
		sequence = InplaceQuickSort(sequence, leftIndex, pivot_location - 1); //first half
		sequence = InplaceQuickSort(sequence, pivot_location + 1, rightIndex); //second half
		return sequence;
	}
	
	private List<Node> Swap(int index1, int index2, List<Node> sequence){
		Node temp = sequence[index1];
		sequence[index1] = sequence[index2];
		sequence[index2] = temp;
		return sequence;
	}

	private List<Node> ModifiedQuickSort(List<Node> sequence, int leftIndex, int rightIndex){
		
		int length = rightIndex - leftIndex;
		
		if (length == 1)
		{
			if (sequence[leftIndex].distance > sequence[rightIndex].distance)
			{
				sequence = Swap(rightIndex, leftIndex, sequence);
			}
			return sequence;
		}
		else if (length <= 1)
		{
			return sequence;
		}
		//Rearrange the array so that the pivot is in position (right - 1)
		 sequence = MidanOfThree(leftIndex, rightIndex, sequence);

		 Node pivot = sequence[rightIndex - 1];
		    
		int left = leftIndex;
		// The median of three leaves rightIndex no smaller than the pivot, which sits at
		// rightIndex - 1, so the scan only covers leftIndex to rightIndex - 2.
		int right = rightIndex - 2;
		
		bool shouldLeftMove = true;
		bool shouldRightMove = true;
		bool pointersMet = false;
		while (left != right && pointersMet == false)
		{
			if (shouldLeftMove)
			{
				if (sequence[left].distance > pivot.distance)
				{
					shouldLeftMove = false;
				}
				else if (sequence[left].distance == pivot.distance)
				{
					shouldLeftMove = false;
				} else {
					if (left + 1 < right)
					{
						left = left + 1;
					} else {pointersMet = true;}
				}
			}
			
			if (shouldRightMove)
			{
				if (sequence[right].distance < pivot.distance)
				{
					shouldRightMove = false;
				} else {
					if (right - 1 > left){
						right = right - 1;
					} else {pointersMet = true;}
				}
			}
			
			if (!shouldLeftMove && !shouldRightMove){

				sequence = Swap(left,right, sequence);
				shouldLeftMove = true; shouldRightMove = true;
				if (left + 1 < right)
				{
					left = left + 1;
				} else {pointersMet = true;}
				if (right - 1 > left){
					right = right - 1;
				}
			}
		}
	    
	   	int pivot_location;
	    // Here the pivot goes at left if that item is larger, just after right if that item is
	    // smaller, and otherwise at right.
	    if (sequence[rightIndex - 1].distance < sequence[left].distance)
		{
			pivot_location = left;
		} else if (sequence[rightIndex - 1].distance > sequence[right].distance){
			pivot_location = right + 1;
		} else {
			pivot_location = right;
		} 
	    
	    sequence[rightIndex - 1] = sequence[pivot_location]; //switch pivot back
	    sequence[pivot_location] = pivot;
	    
	    sequence = ModifiedQuickSort(sequence, leftIndex, pivot_location - 1); //first half
	    sequence = ModifiedQuickSort(sequence, pivot_location + 1, rightIndex); //second half
		return sequence;
	}

	private List<Node> MidanOfThree(int leftIndex, int rightIndex, List<Node> sequence){
		
		// Orders the first, middle and last items, then moves the middle one, the median, to
		// rightIndex - 1. For example, distances 5, 1 and 3 at first, middle and last become 1, 3
		// and 5, and 3 moves next to the end.
		int mid = (leftIndex + rightIndex) / 2;
		if (sequence[mid].distance < sequence[leftIndex].distance)
		{
			sequence = Swap(leftIndex, mid, sequence);
		}
		if (sequence[rightIndex].distance< sequence[leftIndex].distance)
		{
			sequence = Swap(leftIndex, rightIndex, sequence);
		}
		if (sequence[rightIndex].distance< sequence[mid].distance)
		{
			sequence = Swap(mid, rightIndex, sequence);
		}
		
		sequence = Swap(mid, rightIndex - 1, sequence);
		return sequence; 
	}

	public string GetSortingType(){
		if (modified){
			return "Modified Quick Sort";
		}
		return "Inplace Quick Sort";
	}

	public List<Node> GetSorted(){
		return comparisionArray;
	}
}
