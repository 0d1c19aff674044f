/*
 * Pairs a GameObject with the distance that the sort classes order by.
 */
using UnityEngine;

public class Node {

	public float distance;
	public GameObject gameObject;
	
	public Node(GameObject gameObject, float distance){
		this.gameObject = gameObject;
		this.distance = distance;
	}
}
