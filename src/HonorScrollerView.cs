/*
 * Forwards pointer down and up on the honor strip to optional callbacks. HonorView subscribes to
 * them to cancel its scroll-back and to restart it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class HonorScrollerView : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public Action pointerUpAction;
	public Action pointerDownAction;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		// The null check lets presses arrive before any subscriber is attached.
		if (pointerUpAction != null) {
			pointerUpAction ();	
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (pointerDownAction != null) {
			pointerDownAction ();	
		}
	}
}
