using UnityEngine;

/// <summary>
/// Base for sprite buttons. It tracks whether the pointer is over the collider and swaps between
/// normal and hover sprites. Subclasses handle OnMouseUp and check isMouseOver, so a press dragged
/// off the button does nothing. While GameManager.isOnDialog is set, only buttons with
/// isDialogButton respond.
/// </summary>
public class MyButton : MonoBehaviour {
	
	public Sprite sprHover;
	public Sprite sprNormal;
	public bool isDialogButton;
	
	protected bool isMouseOver = false;				// check if mouse is over this button
	protected Animator animator;					// animator component
	protected SpriteRenderer myRenderer;
	
	void Awake()
	{
		myRenderer = gameObject.GetComponent<SpriteRenderer> ();
		// The Animator lives on the parent, which subclasses hide through its Hide bool. A button
		// with no parent fails here.
		animator = this.transform.parent.GetComponent<Animator> ();
		myRenderer.sprite = sprNormal;
	}
	
	void OnMouseExit () {
		
		if (GameManager.isOnDialog && !isDialogButton)
			return;
		
		Debug.Log("Base: ----------------- OnMouseExit");
		isMouseOver = false;
		myRenderer.sprite = sprNormal;
	}
	
	void OnMouseEnter () {
		
		if (GameManager.isOnDialog && !isDialogButton)
			return;
		
		Debug.Log("Base: ----------------- OnMouseEnter");
		isMouseOver = true;
	}
	
	void OnMouseOver () {
		
		if (GameManager.isOnDialog && !isDialogButton)
			return;
		
		Debug.Log("Base: ----------------- OnMouseOver");
		myRenderer.sprite = sprHover;
	}
}
