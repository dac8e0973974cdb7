/// <summary>
/// The balance is the coin count kept by ManejadorDatos, so every instance sees the same coins.
/// </summary>
public class CurrencyController
{
    private static CurrencyController instance = null;

    public CurrencyController()
    {

    }

    /// <summary>
    /// Lazily created, like ManejadorDatos.Instance.
    /// </summary>
    public static CurrencyController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CurrencyController();
            }
            return instance;
        }
    }

    //Suma monedas al saldo
    public void AddCurrency(int cantidad)
    {
        // obtenerMonedas goes first so the key exists before actualizarMonedas writes it.
        int monedas = ManejadorDatos.Instance.obtenerMonedas();
        ManejadorDatos.Instance.actualizarMonedas(monedas + cantidad);
    }

    /// <summary>
    /// Charges cantidad only when the balance covers it and returns whether it did. A negative
    /// cantidad is always covered, so it gives coins back (RemoveCurrency(-30) adds 30).
    /// </summary>
    public bool RemoveCurrency(int cantidad)
    {
        int monedas = ManejadorDatos.Instance.obtenerMonedas();

        if (monedas >= cantidad)
        {
            ManejadorDatos.Instance.actualizarMonedas(monedas - cantidad);
            return true;
        }
        return false;
    }
}
