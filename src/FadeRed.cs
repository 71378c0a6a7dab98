using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A flash on this object's Image that fades out over duration seconds.
/// </summary>
public class FadeRed : MonoBehaviour
{
	public float duration = 1f;

	Image image;

	void Awake()
	{
		image = GetComponent<Image>();
	}

	public void StartFade()
	{
		image.color = new Color(image.color.r, image.color.g, image.color.b, 1f);
	}

	void Update()
	{
		Color c = image.color;
		image.color = new Color(c.r, c.g, c.b, Mathf.Clamp(c.a - Time.deltaTime / duration, 0f, 1f));
	}
}
