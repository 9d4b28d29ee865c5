/*
 * Saves a PNG screenshot into a screenshots folder under the application data path, hiding the
 * panel and border for the capture. Afterwards it flashes the border, fades it out and shows the
 * panel again. The static script field points at the last instance to wake.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;
using ExitGames.Client.Photon;
using I2.Loc;

public class Screenshot : MonoBehaviour
{
    public static Screenshot script;
    public CanvasGroup screenshotBorder;
    public CanvasGroup panel;

    void Awake()
    {
        script = this;
    }
    public void save()
    {   
        // Stopping a running fade lets a new save restart the sequence from hidden.
        StopAllCoroutines();
        // ScreenCapture.CaptureScreenshot grabs the frame at its end, so UI hidden here is left
        // out of the image.
        panel.alpha = 0f;
        screenshotBorder.alpha = 0f;
        string folderPath = Application.dataPath + "/screenshots/";

        if(!System.IO.Directory.Exists(folderPath)){
            System.IO.Directory.CreateDirectory(folderPath);
        }

        string fileName = System.DateTime.Now.ToString("yyyy-dd-M--HH-mm-ss");

        ScreenCapture.CaptureScreenshot(folderPath + fileName +".png");
        StartCoroutine("screenshotHelper");
    }
    private IEnumerator screenshotHelper()
    {
        yield return new WaitForSeconds(.2f);
        screenshotBorder.alpha = 1;   
        yield return new WaitForEndOfFrame();        
        while (screenshotBorder.alpha > 0)
        {
            // Falling at 2 per second, the border takes half a second to fade.
            screenshotBorder.alpha -= Time.deltaTime * 2;
            yield return new WaitForEndOfFrame();
        }
        panel.alpha = 1f;
    }
}
