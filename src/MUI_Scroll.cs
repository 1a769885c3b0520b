using UnityEngine;

// Scrolls its own object; the start position is kept in Awake.
[System.Serializable]
public class MUI_Scroll : MonoBehaviour
{
	public Vector2 size;
	public float sizeMinY;
	Vector3 startPosition;

	public virtual void Awake()
	{
		startPosition = transform.localPosition;
	}

	public virtual void SetSize(Vector2 s)
	{
		size = s;
	}

	public virtual void SetSizeMinY(float y)
	{
		sizeMinY = y;
	}

	public virtual void ResetScroll()
	{
		transform.localPosition = startPosition;
	}
}
