/*
 * Pause menu buttons: back resumes play and hides the cursor, settings swaps panels, quit exits,
 * and leaving settings redraws the scene from the sitemap.
 */
using UnityEngine;

public class MenuClick : MonoBehaviour
{

    public GameObject settings;
    public GameObject menu;
    public GameObject crossHair;

    public void ClickBack()
    {
        VariousKeys.inMenu = false; 
        menu.SetActive(false);
        crossHair.SetActive(true);
        Cursor.visible = false;
    }

    public void ClickSettings()
    {
        settings.SetActive(true);
        menu.SetActive(false);
    }

    public void ClickQuit()
    {
        Application.Quit();
    }

    public void BackToMenu()
    {
        settings.SetActive(false);
        menu.SetActive(true);
        ReadFromOH.DrawWidgets();
    }
}
