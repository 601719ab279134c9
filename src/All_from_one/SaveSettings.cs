/*
 * Links settings controls to PlayerPrefs by object name. An input field named Hostname, Sitemap,
 * Username or Password shows its stored value and saves it when editing ends. A toggle named
 * Simulate shows and stores the Simulate integer. ReadFromOH, Shooting and LightUpRandomly read
 * these keys.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveSettings : MonoBehaviour
{

    void Start()
    {
        // This new event replaces onEndEdit entirely, dropping listeners set in the editor; for an
        // unmatched name it has no listener.
        InputField.SubmitEvent se = new InputField.SubmitEvent();
        InputField inputField = gameObject.GetComponent<InputField>();
        if (inputField != null)
        {
            switch (inputField.name)
            {
                case "Hostname":
                    inputField.text = PlayerPrefs.GetString("hostname");
                    se.AddListener(SaveHostname);
                    break;
                case "Sitemap":
                    inputField.text = PlayerPrefs.GetString("sitemap");
                    se.AddListener(SaveSitemap);
                    break;
                case "Username":
                    inputField.text = PlayerPrefs.GetString("username");
                    se.AddListener(SaveUsername);
                    break;
                case "Password":
                    inputField.text = PlayerPrefs.GetString("password");
                    se.AddListener(SavePassword);
                    break;
            }
            inputField.onEndEdit = se;
        }

        Toggle toggle = gameObject.GetComponent<Toggle>();

        if (toggle != null && toggle.name == "Simulate")
        {           
            // The listener is added before isOn is set, so if that changes the value it fires and
            // writes back the same stored value.
            toggle.onValueChanged.AddListener((value) => { SaveSimulate(value); });
            if (PlayerPrefs.GetInt("Simulate") == 1)
            {
                toggle.isOn = true;
            }
            else
            {
                toggle.isOn = false;
            }
        }
    }


    public void SaveHostname(string newName)
    {
        Debug.Log("Saving hostname " + newName);
        PlayerPrefs.SetString("hostname", newName);
    }

    public void SaveSitemap(string newName)
    {
        Debug.Log("Saving sitemap name " + newName);
        PlayerPrefs.SetString("sitemap", newName);
    }
    public void SaveUsername(string newName)
    {
        Debug.Log("Saving username " + newName);
        PlayerPrefs.SetString("username", newName);
    }
    public void SavePassword(string newName)
    {
        Debug.Log("Saving password ********");
        PlayerPrefs.SetString("password", newName);
    }

    public void SaveSimulate(bool newValue)
    {
        Debug.Log("Saving simulate " + newValue);
        // PlayerPrefs has no bool, so the value is stored as 1 or 0; a missing key reads as 0, so
        // simulation starts off.
        if(newValue)
        {
            PlayerPrefs.SetInt("Simulate", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Simulate", 0);
        }
    }
}
