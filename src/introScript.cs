/*
 * Keeps one persistent instance across scene loads; duplicates destroy themselves. Only the first
 * instance sets fjoin, so Start asks for storage permission and hides the logo two seconds later.
 * Each later copy hides the logo panel at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Android;

public class introScript : MonoBehaviour {

    public AudioSource ad;
    public bool fjoin = false;
    private static introScript _instance;
    public static introScript Instance {   get {    return _instance;
        } }

    // Start is called before the first frame update

    void Awake() {
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            _instance = this;
            // Marks the object as persistent, so the first instance survives scene changes and
            // later copies see it in Awake.
            DontDestroyOnLoad(_instance);
            fjoin = true;
        }
    }
    void Start()
    {
        if (fjoin ){
            if (!Permission.HasUserAuthorizedPermission(Permission.ExternalStorageWrite))
            {
                Permission.RequestUserPermission(Permission.ExternalStorageWrite);
            }
            // Invoke finds the method by its name as a string, so renaming endAnimation stops this
            // call silently.
            Invoke("endAnimation", 2f);
        } else {
            GameObject.Find("LogoPanel").SetActive(false);
        }

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void endAnimation(){
        // In the editor the logo panel stays visible and the audio does not play.
        if (!Application.isEditor)
        {
            GameObject.Find("LogoPanel").SetActive(false);
            ad.Play();
        }
        fjoin = false;
    }

    public void closeApp()
    {
        // Loads the scene named "Start"; the application itself keeps running.
        SceneManager.LoadScene("Start"); 

    }
}
