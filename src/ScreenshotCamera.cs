/*
 * Each time this component is enabled, it takes a fresh capture of what SSCamera sees. The capture
 * waits 0.2 seconds and then the end of the frame. It renders the camera into a temporary
 * screen-sized render texture and copies that into SSImage. It then hands the texture to the
 * Gameplay component on the main camera and switches the camera's object off. ShareImage matches
 * three strings but takes no action for any of them.
 */
using UnityEngine;
using System.Collections;

public class ScreenshotCamera : MonoBehaviour
{
    public Camera SSCamera;
    public Texture2D SSImage;
    void OnEnable()
    {
        StartCoroutine("TakeScreenshot");
    }

    IEnumerator TakeScreenshot()
    {
        yield return new WaitForSeconds(0.2f);
        // Reading pixels after the frame has finished rendering gives a complete image.
        yield return new WaitForEndOfFrame();

        // The previous capture is freed before the next one is taken.
        if (SSImage != null)
            Destroy(SSImage);
        SSImage = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        RenderTexture renderTex = new RenderTexture(Screen.width, Screen.height, 24);
        SSCamera.targetTexture = renderTex;
        // ReadPixels reads from RenderTexture.active, so this must be set before the read below.
        RenderTexture.active = renderTex;

        SSCamera.Render();
        SSImage.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        SSImage.Apply(false);

        // Gameplay gets the same texture object that the next capture destroys before it makes a
        // new one.
        Camera.main.gameObject.GetComponent<Gameplay>().SSImage = SSImage;

        // The active target and the camera target are reset before the temporary texture is
        // destroyed.
        RenderTexture.active = null;
        SSCamera.targetTexture = null;
        Destroy(renderTex);

        SSCamera.gameObject.SetActive(false);
    }

    void ShareImage(string str)
    {
        switch (str)
        {
            case "facebook":
                break;
            case "whatsapp":
                break;
            case "other":
                break;
        }
    }
}
