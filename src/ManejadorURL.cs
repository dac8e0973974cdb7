using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Public methods meant as UI button handlers; each opens a page in the browser.
/// </summary>
public class ManejadorURL : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void openPolicy()
    {
        Application.OpenURL("https://developer.example/app");
    }
    public void openGamePlaystore()
    {
        Application.OpenURL("https://developer.example/app");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
