/*
 * Fetches a sitemap as JSON over HTTP using the stored connection settings, parses it into
 * Sitemap, Homepage and Widget objects, and rebuilds the scene from it. Each redraw destroys every
 * object tagged Item and clears both shared lists, then walks the widget tree, turning each Switch
 * into a lamp icon at a random position whose material shows its state. Start must copy the
 * inspector fields into the statics before anything draws.
 */
using Assets;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using UnityEngine;

public class ReadFromOH : MonoBehaviour
{
    public Transform itemNameNS;
    public Transform itemIconNS;
    public Material mtrlonNS;
    public Material mtrloffNS;
    /// <summary>
    /// allitems holds every drawn switch icon; offitems holds those now off, which LightUpRandomly
    /// removes from and Shooting adds to.
    /// </summary>
    public static List<GameObject> allitems = new List<GameObject>();
    public static List<GameObject> offitems = new List<GameObject>();

    /// <summary>
    /// Static copies of the inspector fields, so static methods and other scripts can reach the
    /// prefabs and materials.
    /// </summary>
    public static Transform itemName, itemIcon;
    public static Material mtrlon, mtrloff;

    static int y = 0;

    void Start()
    {
        itemName = itemNameNS;
        itemIcon = itemIconNS;
        mtrlon = mtrlonNS;
        mtrloff = mtrloffNS;

        DrawWidgets();
    }

    public static void DrawWidgets()
    {
        string thepage = string.Empty;
        Sitemap thesitemap = null;
        // Any failure in the request or the parsing leaves thesitemap null, which leads to the
        // error text below.
        try
        {
            thepage = Get("http://" + PlayerPrefs.GetString("hostname") + "/rest/sitemaps/" + PlayerPrefs.GetString("sitemap"));
            thesitemap = JsonUtility.FromJson<Sitemap>(thepage);
        }
        catch (Exception)
        {
        }

        // This clearing runs even after a failed fetch, so the old lamps are removed and only the
        // error text stays.
        GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("Item");
        foreach (GameObject gameObject in gameObjects)
        {
            Destroy(gameObject);
        }
        allitems.Clear();
        offitems.Clear();

        y = 10;        
        if (thesitemap == null || thesitemap.homepage == null || thesitemap.homepage.widgets == null)
        { // Write error message
            Transform child = Instantiate(itemName, new Vector3(0, 2, 0), Quaternion.identity);
            TextMesh msh = child.GetComponent<TextMesh>();
            msh.text = "Error fetching sitemap!\nPress ESC to change your configuration.";
            msh.fontSize = 128;
            msh.color = Color.red;
            msh.alignment = TextAlignment.Center;
            msh.transform.position = new Vector3(-15f, 0f, 0f);
            child.tag = "Item";
            return;
        }

        foreach (Widget thewidget in thesitemap.homepage.widgets)
        {
            DrawWidgetRecursive(thewidget);
        }
    }

    private static void DrawWidgetRecursive(Widget widget, int level = 0)
    {
        if (widget.item.type == "Switch")
        {
            // Widgets on random positions in 3d space
            
            float randomx = UnityEngine.Random.Range(-1500, 1500) / 100f;
            // Range(-1500, 1500)/100 gives x and z from -15.00 to 14.99 in steps of 0.01; y is a
            // whole number from 10 to 499.
            float randomz = UnityEngine.Random.Range(-1500, 1500) / 100f;
            float randomy = UnityEngine.Random.Range(10, 500);

            Transform icon = Instantiate(itemIcon, new Vector3(randomx, randomy, randomz), Quaternion.identity);
            // The icon takes the item name, which Shooting and LightUpRandomly use as the item in
            // the POST URL.
            icon.name = widget.item.name;
            icon.tag = "Item";

            Transform child = Instantiate(itemName, icon);
            TextMesh msh = child.GetComponent<TextMesh>();
            msh.text = widget.label;
            child.tag = "Item";

            Material[] mats;
            // Only material slot 0 is replaced; a state other than ON or OFF keeps the prefab's
            // material and stays out of offitems.
            switch (widget.item.state)
            {
                case "ON":                    
                    mats = icon.gameObject.GetComponent<Renderer>().materials;
                    mats[0] = mtrlon;
                    icon.gameObject.GetComponent<Renderer>().materials = mats;
                    break;
                case "OFF":
                    mats = icon.gameObject.GetComponent<Renderer>().materials;
                    mats[0] = mtrloff;
                    icon.gameObject.GetComponent<Renderer>().materials = mats;
                    offitems.Add(icon.gameObject);
                    break;
            }
            allitems.Add(icon.gameObject);
            child.localPosition = new Vector3(0, 2000, 0); // Move the text far away

 
        }

        foreach (Widget thewidget in widget.widgets)
        {
            DrawWidgetRecursive(thewidget, level + 2);
        }
    }

    /// <summary>
    /// Lays widgets out as a text column: y-- places each label two units below the last, colored
    /// green for ON and red for OFF.
    /// </summary>
    private static void DrawWidgetRecursiveOldOrdered(Widget widget, int level = 0)
    {
        Transform child = Instantiate(itemName, new Vector3(0, y-- * 2, 0), Quaternion.identity);
        TextMesh msh = child.GetComponent<TextMesh>();
        msh.text = widget.label;
        child.tag = "Item";
        switch (widget.item.state)
        {
            case "ON":
                msh.color = Color.green;
                break;
            case "OFF":
                msh.color = Color.red;
                break;
        }

        if (widget.item.type == "Switch")
        {
            // y is already decremented here, so with y at 10 the label sits at height 20 and the
            // icon at 18; the label then becomes the icon's child.
            Transform icon = Instantiate(itemIcon, new Vector3(-2, y * 2, 0), Quaternion.identity);
            icon.name = widget.item.name;
            icon.tag = "Item";
            child.parent = icon;
        }

        foreach (Widget thewidget in widget.widgets)
        {
            DrawWidgetRecursive(thewidget, level + 2);
        }
    }

    /// <summary>
    /// Blocking GET with Basic authentication from the stored username and password, encoded as
    /// ISO-8859-1 and then Base64; it accepts gzip or deflate, returns the whole body, and passes
    /// exceptions to the caller.
    /// </summary>
    private static string Get(string uri)
    {
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
        request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
        string auth = Convert.ToBase64String(Encoding.GetEncoding("ISO-8859-1").GetBytes(PlayerPrefs.GetString("username") + ":" + PlayerPrefs.GetString("password")));
        request.Headers.Add("Authorization", "Basic " + auth);

        using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
        using (Stream stream = response.GetResponseStream())
        using (StreamReader reader = new StreamReader(stream))
        {
            return reader.ReadToEnd();
        }
    }
    
}
