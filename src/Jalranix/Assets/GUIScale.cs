/*
 * Maps layout coordinates written for an 800x600 screen onto the current camera's pixel size
 * through the static factors X and Y. Set refreshes the factors and the scaled helpers read them;
 * until Set is called they stay 1.
 */
using UnityEngine;

public class GUIScale : MonoBehaviour {
	public static float X = 1f;
	public static float Y = 1f;
	
	public static void Set(Camera fromCamera) {
		// set a global variable based on current dimensions
		X = fromCamera.pixelWidth/800.0f;
		Y = fromCamera.pixelHeight/600.0f;		
	}
	
	/// <summary>
	/// Measures from the right edge: 100 becomes (800 - 100) * X, which is 1400 when X is 2.
	/// </summary>
	public static float FromRight(float in800x600pixels) {
		return (800f - in800x600pixels) * X;
	}
	
	public static float FromBottom(float in800x600pixels) {
		return (600f - in800x600pixels) * Y;
	}
	
	public static float From3DTop(float in800x600pixels) {
		return (600f - in800x600pixels) * Y;
	}
	
	public static float FromRightUnscaled(float in800x600pixels) {
		return 800f - in800x600pixels;
	}
	
	public static float FromBottomUnscaled(float in800x600pixels) {
		return 600f - in800x600pixels;
	}
	
	public static float From3DTopUnscaled(float in800x600pixels) {
		return 600f - in800x600pixels;
	}
	
	public static Rect ScaledRect(float left, float top, float width, float height) {
		// A negative left or top counts back from the right or bottom edge, so -100 becomes 700
		// before scaling.
		if (left < 0) left = left + 800;
		if (top < 0) top = top + 600;
		return new Rect(left*X, top*Y,width*X,height*Y);
	}
}
