/*
 * Escape flips the shared inMenu flag, which pauses movement, shooting and random lighting; it
 * shows or hides the menu and cursor and always closes settings.
 */
using UnityEngine;

public class VariousKeys : MonoBehaviour
{
    public GameObject settings;
    public GameObject menu;
    public GameObject crossHair;

    public static bool inMenu;
    public static bool inSettings;


    private void Update()
    {     
        if (Input.GetKeyDown("escape"))
        { 
            inMenu = !inMenu; 
            menu.SetActive(inMenu);
            settings.SetActive(false);
            crossHair.SetActive(!inMenu);
            Cursor.visible = inMenu;
        }
    }
}
