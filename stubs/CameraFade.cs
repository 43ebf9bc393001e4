// Working replacement of the outside script CameraFade (not the original), written from the
// game's calls: a full-screen overlay colour that can fade to another colour.
using UnityEngine;

public class CameraFade : MonoBehaviour
{
	Color overlay = new Color(0, 0, 0, 0), from, to;
	float duration, elapsed;
	readonly Texture2D texture = new Texture2D(1, 1) { name = "CameraFade" };

	public void SetScreenOverlayColor(Color color)
	{
		overlay = to = color;
		duration = elapsed = 0;
	}

	public void StartFade(Color color, float seconds)
	{
		if (seconds <= 0) { SetScreenOverlayColor(color); return; }
		from = overlay;
		to = color;
		duration = seconds;
		elapsed = 0;
	}

	void Update()
	{
		if (elapsed >= duration) return;
		elapsed += Time.deltaTime;
		overlay = elapsed >= duration - 0.0001f ? to : Color.Lerp(from, to, elapsed / duration);
	}

	void OnGUI()
	{
		if (overlay.a <= 0) return;
		GUI.color = overlay;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texture);
	}
}
