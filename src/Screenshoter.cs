/*
 * On each Space key press, saves a screenshot at ten times screen resolution under SCREENS/, named
 * by width, height and active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Screenshoter : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // For a 1080 by 1920 screen in scene Main this gives SCREENS/1080_1920_Main_.png.
            string path = "SCREENS/" + Screen.width + "_" + Screen.height + "_" + SceneManager.GetActiveScene().name + "_.png";
            ScreenCapture.CaptureScreenshot(path, 10);
            Debug.Log(path);
        }
    }
}
