/*
 * Measures frame rate two ways. LateUpdate counts frames in each real-time second into the shared
 * static slowFPS, and fps mirrors that count. FpsCalculate gives fastFps an instant
 * 1/unscaledDeltaTime reading once per updateTime, and the current fps between readings. OnGUI
 * draws fps as a label when showFps is set.
 */
using System;
using UnityEngine;

public class ScrFPS : MonoBehaviour {
	float timeA;
	float timer;
	int counter = 0;
	public int fps;
	public bool showFps;
	public float updateTime;
	public static int slowFPS, fastFps;
	[Header("UI Setting")]
	public GUIStyle textStyle;
	[Range(0.0f, 1)]
	public float	x;
	[Range(0.0f, 1)]
	public float	y;
	[Range(0.0f, 1)]
	public float	h;
	[Range(0.0f, 1)]
	public float	w;
	public float	hT;
	public float	wT;
	public float	xT;
	public float	yT;
	public float	fontT;
	public float withT;

	void	 Start () {
		timeA = Time.realtimeSinceStartup;
	}

	void Awake () {
		fastFps = (int)FpsCalculate();
		fontT = textStyle.fontSize;
	}

	void LateUpdate () {

		fastFps = (int)FpsCalculate();
		
		// Frames are counted while at most one real second has passed; the frame that crosses the
		// second is not counted before the window restarts.
		if (Time.realtimeSinceStartup - timeA <= 1) {
			counter++;
		} else {
			slowFPS = counter;
			timeA = Time.realtimeSinceStartup;
			counter = 0;
		}

		fps = slowFPS;
	}

	void	OnGUI () {
		xT = x * Screen.width / Screen.width * Screen.width;
		yT = y * Screen.height / Screen.height * Screen.height;
		wT = w * Screen.width / Screen.width * Screen.width;
		hT = h * Screen.height / Screen.height * Screen.height;
		// x and w are the left and right edges as screen fractions, so the label width is wT - xT:
		// x 0.1 and w 0.3 on a 1000-pixel screen give a 200-pixel label.
		if (showFps)
			GUI.Label (new Rect (xT, yT, wT - xT, hT - yT), fps.ToString(), textStyle);
	}

	
	float FpsCalculate () {
		if (timer < updateTime) {
			timer +=  Time.unscaledDeltaTime;
			return	fps = (fps < 0) ? 0 : fps;
		}
		timer = 0;
		return 1.0f/Time.unscaledDeltaTime;
	}
}
