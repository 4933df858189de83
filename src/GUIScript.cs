/*
 * Sizes a GUIText or GUITexture once at start from screen width. The texture rectangle scales all
 * four values by width, so 800 px and xSize 0.1 give 80 px. The text offset stays unscaled.
 */
using UnityEngine;

public class GUIScript : MonoBehaviour {
	
	public float 		xSize;
	public float 		ySize;
	
	public float		xPos;
	public float		yPos;
	
	private GUIText		text;
	private GUITexture 	texture;
	
	private bool		isText;
	private bool		isTexture;

	void Start () {
		
		if(gameObject.guiText != null){
			text = gameObject.guiText;
			isText = true;
		}else if(gameObject.guiTexture != null){
			texture = gameObject.guiTexture;
			isTexture = true;
		}
		
		if(isTexture){
			texture.pixelInset = new Rect(Screen.width*xPos, Screen.width*yPos, Screen.width*xSize, Screen.width*ySize);
		}else if(isText){
			text.fontSize = (int)(Screen.width*xSize);
			text.pixelOffset = new Vector2(xPos,yPos);
		}
		
	}
	
	void Update () {
		
	}
}
