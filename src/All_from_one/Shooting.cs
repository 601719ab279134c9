/*
 * On a left click outside the menu, casts a ray through the view centre. A hit lamp that is on
 * gets the off material, adds one point and goes back into ReadFromOH.offitems. Unless Simulate is
 * set, it posts OFF for any hit object through HttpPost, which LightUpRandomly also uses for ON.
 */
using System.Net;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class Shooting : MonoBehaviour
{
    public Text points;

    void Update()
    {
        // Check if the left Mouse button is clicked
        if (Input.GetMouseButtonDown(0) && VariousKeys.inMenu == false)
        {
            RaycastHit hit;

            // Calculate Ray direction
            Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));

            // Do the ray cast
            if (Physics.Raycast(ray, out hit))
            {
                // Find out what object was hit
                Transform objectHit = hit.transform;

                if (PlayerPrefs.GetInt("Simulate") == 0)
                {
                    // Sent before the on check and on the main thread, so the frame waits for the
                    // response.
                    HttpPost(objectHit.name, "OFF");
                }
                // Unity adds " (Instance)" to the names of material copies, so the name test finds
                // the lit lamp material.
                Material[] mats = objectHit.gameObject.GetComponent<Renderer>().materials;
                // Set the score in the points variable if the light is on
                if (mats[0].name.Equals("Lamp_ON (Instance)"))
                {
                    mats[0] = ReadFromOH.mtrloff;
                    objectHit.gameObject.GetComponent<Renderer>().materials = mats;
                    // The score text must be a whole number or int.Parse throws; for example, "4"
                    // becomes "5".
                    int shootnumber = int.Parse(points.text) +1;
                    points.text = shootnumber.ToString();
                    ReadFromOH.offitems.Add(objectHit.gameObject);
                    Debug.Log("Hit: " + objectHit.name + " (now off: " + ReadFromOH.offitems.Count +")");
                }
            }
            else
            {
                Debug.Log("Miss!");
            }
        }
    }

    /// <summary>
    /// Posts state as a plain-text body to the item's URL with the same Basic authentication as
    /// ReadFromOH.Get. It blocks for up to 100 seconds, closes the response unread, and throws on
    /// failure.
    /// </summary>
    public static void HttpPost(string itemname, string state)
    {
        string url = "http://" + PlayerPrefs.GetString("hostname") + "/rest/items/" + itemname;
        Debug.Log("URL: " + url);
        WebRequest request = WebRequest.Create(url);
        request.Method = "POST";
        request.Timeout = 100000;
        request.ContentType = "text/plain";
        string auth = System.Convert.ToBase64String(System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(PlayerPrefs.GetString("username") + ":" + PlayerPrefs.GetString("password")));
        request.Headers.Add("Authorization", "Basic "+auth);
        byte[] postBytes = System.Text.Encoding.UTF8.GetBytes(state);
        request.ContentLength = postBytes.Length;

        //Write the posted value to the request
        Stream reqStream = request.GetRequestStream();
        reqStream.Write(postBytes, 0, postBytes.Length);
        reqStream.Close();

        request.GetResponse().Close();
    }
}
