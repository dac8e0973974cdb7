/*
 * Drives the menu screen: on start it hides the LogoPanel object when introScript's fjoin flag is
 * false, and its public methods toggle the menu panel, quit the app and start or stop the shared
 * introScript audio source. It needs introScript.Instance to exist before Start runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartScript : MonoBehaviour
{
    public GameObject panelMenu;
    // Start is called before the first frame update
    void Start()
    {


        if (introScript.Instance.fjoin== false)
        {
            GameObject.Find("LogoPanel").SetActive(false);
        }


    }
    public void showMenu()
    {
        if (panelMenu.activeSelf)
        {
            panelMenu.SetActive(false);
        }
        else
        {
            panelMenu.SetActive(true);
        }
        
    }
    public void exitApp()
    {
        Application.Quit();
    }
    public void musicControl()
    {
        if (introScript.Instance.ad.isPlaying == true)
        {
            introScript.Instance.ad.Stop();
            // The label names what the next press will do, so stopping the music shows SOUND ON;
            // both branches also close the menu.
            GameObject.Find("TextS").GetComponent<Text>().text = "SOUND ON";
            panelMenu.SetActive(false);
        }
        else
        {
            introScript.Instance.ad.Play();
            GameObject.Find("TextS").GetComponent<Text>().text = "SOUND OFF";
            panelMenu.SetActive(false);
        }
    }
    // Update is called once per frame
    void Update()
    {
    }
}
