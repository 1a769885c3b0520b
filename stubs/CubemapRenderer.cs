// Stand-in for the sky cubemap renderer: keeps the background colour and the faces asked for.
using UnityEngine;

[System.Serializable]
public class CubemapRenderer : MonoBehaviour {
	public Color bkgColor;
	public int faceMask = -1;

	public virtual void SetBkgColor (Color c) { bkgColor = c; }

	public virtual void RenderCubemap (int faces) { faceMask = faces; }

	// SendMessage("RenderCubemap", 0) picks the options overload, so no mask arrives: all six faces.
	public virtual void RenderCubemap () { RenderCubemap(63); }
}
