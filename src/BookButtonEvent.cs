/*
 * Forwards pointer input on one side of the book to BookTurnManager. A press picks the top sheet
 * on that side, a drag turns the current sheet and notifies parents, and ending a drag lets the
 * manager finish the turn. A click that is not part of a drag selects the food on that side.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BookButtonEvent : MonoBehaviour,IPointerDownHandler,IDragHandler,IPointerClickHandler,IEndDragHandler {

	public bool Left;

	public Transform book;

	private BookTurnManager btm ;
	//is draged
	private bool _draged;

	// Use this for initialization
	void Start () {
		btm = book.GetComponent<BookTurnManager>();
	}

	#region IPointerDownHandler implementation

	public void OnPointerDown (PointerEventData eventData)
	{
		if (Left) {
			btm.SelectTopLeft();
		}else{
			btm.SelectTopRight();
		}

	}
	#endregion
	#region IDragHandler implementation
	
	public void OnDrag (PointerEventData eventData)
	{	
		_draged = true;
		if (btm.currentPaper) {
			PageControl pc = btm.currentPaper.GetComponent<PageControl>();
			// Moving left turns the sheet toward positive scale, and 100 pixels change the scale
			// by 1; for example, delta.x = -50 adds 0.5.
			pc.ChangeScale(-eventData.delta.x/100f);
			SendMessageUpwards("BookDidDraged");
		}

	}
	#endregion

	#region IEndDragHandler implementation
	
	public void OnEndDrag (PointerEventData eventData)
	{
		_draged = false;
		btm.DragDone ();
	}
	#endregion


	#region IPointerClickHandler implementation

	public void OnPointerClick (PointerEventData eventData)
	{
		// A click arriving while a drag is still flagged does not select a food.
		if (_draged) {
			return;	
		}
		if (Left) {
			btm.ClickOnLeft ();
		} else {
			btm.ClickOnRight ();
		}
	}
	#endregion
	
}
