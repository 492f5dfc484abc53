/*
 * Draws a modal rate-us dialog with immediate-mode GUI. The constructor loads the textures and
 * skins from Resources and fixes the centred dialog rect once. Show and Hide toggle isShown, and
 * OnGUI, which the owner must call on every GUI pass, paints a full-screen backdrop, the dialog
 * and two image-only buttons. Clicks are reported only through the two events, so the subscriber
 * decides whether to call Hide.
 */
using UnityEngine;

public class RateUsDialog
{
	private GUISkin button_sure, button_notNow;
	private Texture2D dialog;
	private Texture2D bg_transparent;

	public bool isShown;
	private Rect rect;

	// constructor
	public RateUsDialog ()
	{
		// initialize dialog texture
		dialog = (Texture2D)Resources.Load ("Dialogs/Dialog_Rateus", typeof(Texture2D));

		// initialize transparent background texture
		bg_transparent = (Texture2D)Resources.Load ("bg_transparent", typeof(Texture2D));

		// initialize buttons' skins
		button_sure = (GUISkin)Resources.Load ("GUISkins/RateUs/Button_Sure", typeof(GUISkin));
		button_notNow = (GUISkin)Resources.Load ("GUISkins/RateUs/Button_NotNow", typeof(GUISkin));

		// calculate position of dialog in the middle of the screen
		rect = new Rect ((Screen.width / 2) - (Utils.getX (dialog.width) / 2), (Screen.height / 2) - (Utils.getY (dialog.height) / 2), Utils.getX (dialog.width), Utils.getY (dialog.height));

	}

	public event OnClickEvent RateUs_Button_Sure_OnClick;
	public event OnClickEvent RateUs_Button_Later_OnClick;
	public delegate void OnClickEvent (); // delegate

	public void Show ()
	{
		isShown = true;
	}

	public void Hide ()
	{
		isShown = false;
	}

	public void OnGUI ()
	{

		if (isShown)
		{
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), bg_transparent);		// transparent black background
			GUI.DrawTexture (rect, dialog); 		// display dialog.

			// Button "Sure, take me there!"
			GUI.skin = button_sure;
			
			// The button position is a fixed design coordinate passed through Utils.getX/getY, and
			// its size comes from the skin's active background texture. The empty label leaves the
			// skin image as the whole visible button.
			if (GUI.Button (new Rect (Utils.getX (210), Utils.getY (305), Utils.getX (button_sure.button.active.background.width), Utils.getY (button_sure.button.active.background.height)), string.Empty))
			{
				RateUs_Button_Sure_OnClick ();
			}
			
			// Button "Not Now, Later"
			GUI.skin = button_notNow;
			
			if (GUI.Button (new Rect (Utils.getX (450), Utils.getY (305), Utils.getX (button_notNow.button.active.background.width), Utils.getY (button_notNow.button.active.background.height)), string.Empty))
			{
				RateUs_Button_Later_OnClick ();
			}
		}
	}
}
