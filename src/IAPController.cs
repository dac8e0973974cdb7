using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Sells the packs for real money through Unity IAP. Lives on the object named "IAPController".
/// </summary>
public class IAPController : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// The ids of the packs, named and ordered as in ManejadorDatos.obtenerPaquetes.
    /// </summary>
    public static List<string> PAQUETES = new List<string>
    {
        "paquete_bendas",
        "paquete_cartas",
        "paquete_cyberpunk",
        "paquete_escolar",
        "paquete_gotico",
        "paquete_fairykey",
        "paquete_granja",
        "paquete_halloween",
        "paquete_invierno",
        "paquete_japones",
        "paquete_pastel",
        "paquete_punk",
        "paquete_rojo",
        "paquete_sailor",
        "paquete_sirena",
        "paquete_sleepy",
        "paquete_trenzas",
        "paquete_victoriano",
        "paquete_victoriano2",
        "paquete_vintage",
        "paquete_zombie",
        "paquete_mistery"
    };

    public StoreController storeController;
    private IStoreController controller;
    static IAPController instance;
    public static IAPController Instance { get => instance; set => instance = value; }

    void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        //Los paquetes se compran una sola vez
        foreach (string id in PAQUETES)
        {
            builder.AddProduct(id, ProductType.NonConsumable);
        }

        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Once the store is ready, LoadingAnim2 calls recoverItems on its next Update.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        LoadingAnim2.me.activar = true;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("No se pudo iniciar la tienda. Razón: " + error);
    }

    //Inicia la compra de un paquete
    public void ComprarItem(string id)
    {
        if (controller != null)
        {
            controller.InitiatePurchase(id);
        }
        else
        {
            Debug.Log("La tienda no está lista");
        }
    }

    //Si la compra fue exitosa
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        GameObject.Find("ControlJuego").GetComponent<ControlJuego>().comprar(args.purchasedProduct.definition.id);
        return PurchaseProcessingResult.Complete;
    }

    //Si la compra falló
    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        storeController.CompraFallida(product, reason);
    }

    /// <summary>
    /// Matches the saved packs with the store's receipts: a pack with a receipt that the player
    /// lacks is granted, and a pack marked bought without a receipt is taken back.
    /// </summary>
    public void recoverItems()
    {
        ControlJuego controlJuego = GameObject.Find("ControlJuego").GetComponent<ControlJuego>();

        foreach (string id in PAQUETES)
        {
            Product p = controller.products.WithID(id);
            Paquete paq = ManejadorDatos.Instance.obtenerPaquete(id);

            if (p.hasReceipt && !paq.Comprado)
            {
                controlJuego.comprar(id);
            }
            else if (!p.hasReceipt && paq.Comprado)
            {
                controlJuego.devolverPaquete(id);
            }
        }
    }
}
