/*
 * Runs an endless coroutine that, after ever shorter random waits, turns one randomly chosen off
 * lamp back on, using the shared ReadFromOH lists and lit material. When none remain off it shows
 * the game-over canvas and hides the crosshair. Unless Simulate is set, it also posts ON for that
 * item and logs any error.
 */
using System.Collections;
using UnityEngine;

public class LightUpRandomly : MonoBehaviour
{
    public Canvas gameover;
    public GameObject crossHair;

    private void Start()
    {
        StartCoroutine(waitAndDo());
    }

    private IEnumerator waitAndDo()
    {
        int speed = 10;
        while (true)
        {
            int t = Random.Range(3, 10);
            // t is 3 to 9, since the upper bound is exclusive, and speed rises by one each loop,
            // so the first wait is t/1.0 seconds, the next t/1.1, and after ten loops t/2.0.
            yield return new WaitForSeconds(t / (speed++ / 10f));
            if (VariousKeys.inMenu == false && ReadFromOH.offitems.Count>0)
            {
                int n = Random.Range(0, ReadFromOH.offitems.Count);
                Debug.Log("Lighting up object number " + n +" (still off: " + ReadFromOH.offitems.Count + ")");
                Renderer rend = ReadFromOH.offitems[n].GetComponent<Renderer>();
                Material[] mats = rend.materials;
                mats[0] = ReadFromOH.mtrlon;
                rend.materials = mats;
                ReadFromOH.offitems.RemoveAt(n);
                if(ReadFromOH.offitems.Count == 0)
                {
                    gameover.gameObject.SetActive(true);
                    crossHair.SetActive(false);
                }
                if(PlayerPrefs.GetInt("Simulate") == 0)
                {
                    try
                    {
                        Shooting.HttpPost(rend.name, "ON");
                    }
                    catch (System.Exception e)
                    {
                        Debug.Log(e.Message);
                    }
                }
            }
        }
    }
}
