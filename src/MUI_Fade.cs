using UnityEngine;

// The screen fade's state: alpha is the overlay's target (1 covered, 0 clear).
public static class MUI_Fade
{
	public static int hint = 0;
	public static float alpha = 0;
	public static string text = string.Empty;
	public static Font font = null;

	public static void In(float seconds)
	{
		alpha = 0;
		Debug.Log("MUI_Fade: In " + seconds + "s");
	}

	public static void Out(float seconds)
	{
		alpha = 1;
		Debug.Log("MUI_Fade: Out " + seconds + "s");
	}

	public static void SetText(string t)
	{
		text = t;
	}

	public static void SetFont(Font f)
	{
		font = f;
	}
}
