/*
 * Base for every menu: subclasses override the show, hide and debug hooks, and the hidden property
 * forwards to them.
 */
using UnityEngine;

public class Menu : MonoBehaviour {
	
	protected string 	ID;
	protected bool 		isActive;
	
	bool _hidden;
	
	public bool hidden
	{
		// Calls HideMenu or ShowMenu on every set, even when the value is unchanged.
		set{
			_hidden = value;
			if(value){
				HideMenu();
			}
			else
			{
				ShowMenu();
			}
		}
		
		get{
			return _hidden;
		}
	
	}

	Vector2 _menuPosition;
	public Vector2 MenuPosition
	{
		set{
			_menuPosition = value;
			
		}
		
		get{
			return _menuPosition;
		}
	}
	
	

	protected string PressedExtention   = "Pressed.png";
	protected string UnpressedExtention = "Unpressed.png";


	protected virtual void InitializeMenu(){}
	public virtual void HideMenu(){}
	public virtual void ShowMenu(){}
	public virtual void DrawDebugGUI(){}

}
