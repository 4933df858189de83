/*
 * Button handlers that each pass a fixed store page address to Application.OpenURL; the class
 * holds no state.
 */
using UnityEngine;

public class Facebooklink : MonoBehaviour
{
	
	public void Ratebutton()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app.rate");
	}
	
	public void Morebutton()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Developer");
	}
	
	public void Game1()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app.first");
	}
	
	public void Game2()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app.second");
	}

}
