using UnityEngine;

public class LoadingAnim2 : MonoBehaviour
{
    public static LoadingAnim2 me;
    public bool activar;

    // Start is called before the first frame update
    void Start()
    {
        // Set in Start, so me stays null for other scripts' Awake calls that run before it.
        me = this;
        activar = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (activar)
        {
            Debug.Log("entro??");
            // Cleared before the recovery call, so a single request triggers only one recovery.
            activar = false;
            IAPController.Instance.recoverItems();
        }
    }
}
