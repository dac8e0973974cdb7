using UnityEngine;
using UnityEngine.Purchasing;

public class StoreController : MonoBehaviour
{
    public GameObject panelTienda;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //Si la compra fue exitosa
    public void CompraExitosa(int cantidad)
    {
        // cantidad is the currency the purchase grants, added through the shared
        // CurrencyController.
        CurrencyController.Instance.AddCurrency(cantidad);
    }

    //Si la compra falló
    public void CompraFallida(Product producto, PurchaseFailureReason causaDeFallo)
    {
        // Only the PurchasingUnavailable reason is logged; other failure reasons produce no
        // output.
        if (causaDeFallo == PurchaseFailureReason.PurchasingUnavailable)
        {
            Debug.Log(producto.transactionID);
            Debug.Log("No se pudo completar la compra. Razón: " + causaDeFallo);
        }

    }

    public void ShowPanelStore()
    {
        if (panelTienda.activeSelf)
        {
            panelTienda.SetActive(false);
        }
        else
        {
            panelTienda.SetActive(true);
        }
    }

    
}
