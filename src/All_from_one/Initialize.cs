/*
 * At scene start, hides the mouse cursor and the settings panel and shows the crosshair.
 */
using UnityEngine;

public class Initialize : MonoBehaviour
{
    public GameObject settings;
    public GameObject crossHair;

    void Start()
    {
        Cursor.visible = false;
        settings.SetActive(false);
        crossHair.SetActive(true);
    }
}
