/*
 * Lets a UI button be dragged: the dragged object is published in a static field, follows the
 * mouse on each drag event, and stays non-interactable until the drag ends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class dragHandler : MonoBehaviour , IBeginDragHandler , IDragHandler , IEndDragHandler {

	public static GameObject itemBeingDragged;
	Vector3 dragStartPosition;

	public void OnBeginDrag(PointerEventData eventData) {
		itemBeingDragged = gameObject;
		dragStartPosition = transform.position;
		GetComponent<Button>().interactable=false;
	}
		
	public void OnDrag(PointerEventData eventData) {
		transform.position = Input.mousePosition;
	}
	
	public void OnEndDrag(PointerEventData eventData) {
		itemBeingDragged = null;
		GetComponent<Button> ().interactable = true;
	}

	void Start () {
	}

	void Update () {

	}
}
