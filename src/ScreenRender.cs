/*
 * Draws aTexture as a square as tall as the screen, centred horizontally; at 1920 by 1080 it
 * starts at x 420.
 */
using UnityEngine;

public class ScreenRender : MonoBehaviour
{

    public Texture aTexture;

    void OnGUI()
    {
        if (Event.current.type.Equals(EventType.Repaint))
            Graphics.DrawTexture(new Rect((Screen.width - Screen.height) * 0.5f, 0, Screen.height, Screen.height), aTexture);
    }
}
