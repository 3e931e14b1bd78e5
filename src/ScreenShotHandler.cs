using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Saves what the main camera sees as a PNG file in Application.persistentDataPath.
/// </summary>
public static class ScreenShotHandler
{
    public static void TakeScreenshot_Static(int width, int height)
    {
        Camera camera = Camera.main;
        RenderTexture renderTexture = new RenderTexture(width, height, 24);
        camera.targetTexture = renderTexture;
        camera.Render();

        RenderTexture.active = renderTexture;
        Texture2D screenshot = new Texture2D(width, height);
        screenshot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        camera.targetTexture = null;
        RenderTexture.active = null;

        Directory.CreateDirectory(Application.persistentDataPath);
        string path = Path.Combine(Application.persistentDataPath, "Screenshot_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss-fff") + ".png");
        File.WriteAllBytes(path, screenshot.EncodeToPNG());
        Debug.Log("Screenshot saved to " + path);
    }
}
