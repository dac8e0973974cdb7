using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start and Update are both empty.
/// </summary>
public class ControlItemsDeCompra : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
       
        
    }

    // Update is called once per frame
    void Update()
    {

    }
}
