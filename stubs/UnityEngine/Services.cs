// Stand-in for Unity (no engine here): scenes (the host registers each scene by name with the method
// that builds it), device permissions, rewarded ads, and the in-app purchase store. The store answers
// every purchase unpaid (PaymentDeclined) and holds no receipt; only a test's own call through
// StoreStandIn can make a purchase paid or give the store a receipt.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> escenas = new Dictionary<string, Action>();
        private static string pendiente;
        private static readonly List<(string escena, AsyncOperation op)> cargas = new List<(string, AsyncOperation)>();

        /// <summary>The host's part: the method that builds the scene's objects, as a scene file would.</summary>
        public static void RegisterScene(string name, Action build) => escenas[name] = build;

        public static void LoadScene(string sceneName)
        {
            if (!escenas.ContainsKey(sceneName))
                throw new ArgumentException($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings");
            pendiente = sceneName;
        }

        /// <summary>Progress grows each frame and stops at 0.9 while allowSceneActivation is false.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!escenas.ContainsKey(sceneName))
                throw new ArgumentException($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings");
            var op = new AsyncOperation();
            cargas.Add((sceneName, op));
            return op;
        }

        internal static void CargarPendiente()
        {
            foreach (var carga in cargas.ToList())
            {
                // Progress moves by a fixed 0.25 a frame, not by real loading as in Unity: 0.25,
                // 0.5, 0.75, then capped at 0.9, so an allowed load is taken up on the fourth
                // call.
                carga.op.progress = Math.Min(0.9f, carga.op.progress + 0.25f);
                if (carga.op.progress >= 0.9f && carga.op.allowSceneActivation)
                {
                    cargas.Remove(carga);
                    pendiente = carga.escena;
                    carga.op.progress = 1;
                }
            }
            if (pendiente == null)
                return;
            string escena = pendiente;
            pendiente = null;
            EngineLoop.CargarEscena(escenas[escena]);
        }

        internal static void Olvidar()
        {
            pendiente = null;
            cargas.Clear();
        }
    }
}

namespace UnityEngine.Android
{
    public struct Permission
    {
        public const string ExternalStorageWrite = "android.permission.WRITE_EXTERNAL_STORAGE";

        private static readonly HashSet<string> concedidos = new HashSet<string>();

        public static bool HasUserAuthorizedPermission(string permission) => concedidos.Contains(permission);

        /// <summary>The device asks the user, who allows it; the request is printed.</summary>
        public static void RequestUserPermission(string permission)
        {
            Console.WriteLine("Permission asked: " + permission);
            // The permission is granted at once; on Android under Unity the system shows a dialog,
            // the user may refuse, and the answer comes later.
            concedidos.Add(permission);
        }

        internal static void Olvidar() => concedidos.Clear();
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private static bool iniciado;

        /// <summary>How the next ads end; only a test sets another result than Finished.</summary>
        public static ShowResult resultForTests = ShowResult.Finished;

        public static void Initialize(string gameId) => iniciado = true;

        internal static void Olvidar()
        {
            iniciado = false;
            resultForTests = ShowResult.Finished;
        }

        /// <summary>
        /// Any placement counts as ready once Initialize has run, whatever the id; Unity Ads
        /// reports readiness per placement, and Initialize's game id is ignored here.
        /// </summary>
        public static bool IsReady(string placementId) => iniciado;

        /// <summary>The ad plays for a frame and then reports how it ended.</summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("Ad shown: " + placementId);
            ShowResult resultado = resultForTests;
            EngineLoop.AlSiguienteCuadro(() => showOptions?.resultCallback?.Invoke(resultado));
        }
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public interface IPurchasingModule
    {
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
        void InitiatePurchase(Product product);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }

        public string id { get; }
        public ProductType type { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }

        public ProductDefinition definition { get; }
        public bool hasReceipt => receipt != null;
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        internal ProductCollection(IEnumerable<Product> all) { this.all = all.ToArray(); }

        public Product[] all { get; }
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }

        public Product purchasedProduct { get; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> productos = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            productos.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>The store answers on the next frame, as a real store does after a while.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // A held receipt is the plain text "receipt:" plus the product id, not the JSON
            // receipt that Unity IAP gives.
            var tienda = new TiendaSimulada(listener, builder.productos.Select(d => new Product(d)
            {
                receipt = StoreStandIn.Receipts.Contains(d.id) ? "receipt:" + d.id : null
            }));
            EngineLoop.AlSiguienteCuadro(() => listener.OnInitialized(tienda, tienda));
        }
    }

    /// <summary>What only a test may change: purchases that get paid, and receipts the store holds.</summary>
    public static class StoreStandIn
    {
        public static readonly HashSet<string> PaidPurchases = new HashSet<string>();
        public static readonly HashSet<string> Receipts = new HashSet<string>();
    }

    internal class TiendaSimulada : IStoreController, IExtensionProvider
    {
        private readonly IStoreListener oyente;
        private int transacciones;

        internal TiendaSimulada(IStoreListener oyente, IEnumerable<Product> productos)
        {
            this.oyente = oyente;
            products = new ProductCollection(productos);
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(string productId) => InitiatePurchase(products.WithID(productId));

        public void InitiatePurchase(Product product)
        {
            EngineLoop.AlSiguienteCuadro(() =>
            {
                if (product == null)
                    return;
                product.transactionID = "transaction" + (++transacciones);
                if (StoreStandIn.PaidPurchases.Contains(product.definition.id))
                {
                    product.receipt = "receipt:" + product.definition.id;
                    // The listener's Complete or Pending answer is ignored; Unity IAP keeps a
                    // Pending purchase and delivers it again until it is confirmed.
                    oyente.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    Console.WriteLine("Purchase declined: " + product.definition.id);
                    oyente.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            });
        }
    }
}
