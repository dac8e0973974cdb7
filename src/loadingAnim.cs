/*
 * Holds a reference to a loading image and text, exposed through a static field for other scripts.
 */
using UnityEngine;
using UnityEngine.UI;

public class loadingAnim : MonoBehaviour
{
    public GameObject animImg;
    public static loadingAnim me;
    public Text texto;
    public bool activar;

    void Awake()
    {
        // The most recently woken instance replaces any earlier one.
        me = this;
        activar = false;
    }
    
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }
}
