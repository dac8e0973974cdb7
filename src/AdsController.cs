/*
 * Gates rewarded video ads behind a five-ad limit and a 24-hour cooldown, and pays out when an ad
 * finishes. Start loads the stored timestamp. ShowRewardedAd uses the chest flag, the cooldown and
 * the stored ad count to either show the ad or open a message panel. HandleShowResult then grants
 * a chest or currency. Times are DateTime ticks of 100 ns each.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using System;

public class AdsController : MonoBehaviour
{
    /// <summary>
    /// DateTime.Now ticks stamped when the limit was reached; measured against msToWait to decide
    /// whether ads unlock again.
    /// </summary>
    private ulong ultimoAnuncioVisto;
    public GameObject panelCofre;
    public GameObject panelConfirmacion;
    /// <summary>
    /// Static so the result callback can tell a chest ad from a currency ad; it is set before Show
    /// and cleared after every result.
    /// </summary>
    public static bool ischest;
    private ManejadorDatos db;
    /// <summary>
    /// Once the stored count reaches this, the cooldown is stamped instead of an ad being shown.
    /// </summary>
    static int limite = 5;

    /// <summary>
    /// Cooldown length: 24 × 3600 × 1000 = 86,400,000 ms.
    /// </summary>
    float msToWait = 24f * 60f * 60f * 1000f;

    void Start()
    {
        ischest = false;
        db = new ManejadorDatos();
        // The stored value must be a decimal unsigned integer string, otherwise UInt64.Parse
        // throws.
        ultimoAnuncioVisto = UInt64.Parse(db.obtenerTiempoEspera());
        Advertisement.Initialize("YOUR_GAME_ID");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowRewardedAd(bool chest)
    {
        this.gameObject.GetComponent<AudioSource>().Play();
        int anuncios = db.obtenerAnuncios();
        // Chest ads bypass both the cooldown and the limit checks.
        if (chest)
        {
            ischest = true;
            if (Advertisement.IsReady("rewardedVideo"))
            {
                ShowOptions options = new ShowOptions();
                options.resultCallback = HandleShowResult;
                Advertisement.Show("rewardedVideo", options);
            }
            else
            {
                panelConfirmacion.SetActive(true);
                GameObject.Find("texto1").GetComponent<UnityEngine.UI.Text>().text = "Try it again";
                GameObject.Find("texto2").GetComponent<UnityEngine.UI.Text>().text = "The ad is not ready!";
            }
        }
        else if (isRewardedAdReady())
        {

            if (anuncios < limite)
            {
                if (Advertisement.IsReady("rewardedVideo"))
                {
                    var options = new ShowOptions { resultCallback = HandleShowResult };
                    Advertisement.Show("rewardedVideo", options);
                }
                else
                {
                    panelConfirmacion.SetActive(true);
                    GameObject.Find("texto1").GetComponent<UnityEngine.UI.Text>().text = "Try it again";
                    GameObject.Find("texto2").GetComponent<UnityEngine.UI.Text>().text = "The ad is not ready!";
                }
            }
            else
            {
                // Stamps now as the start of the 24-hour wait and saves it, so Start reloads it on
                // the next run.
                ultimoAnuncioVisto = (ulong)DateTime.Now.Ticks;
                db.actualizarTiempoEspera(ultimoAnuncioVisto.ToString());
                   
                Debug.Log(msToWait);
                
                Debug.Log("you have reached your limit today!");
                //reinicio el ultimo anuncio visto
                showTimeLeft(ultimoAnuncioVisto);
            }
        }
        else
        {
            // Still inside the cooldown, so the stored ad count is reset and the remaining time is
            // shown.
            db.resetearAnuncios();
            showTimeLeft(ultimoAnuncioVisto);

        }
    }

    void showTimeLeft(ulong ultimoAnuncioVisto)
    {
         // Dividing ticks by 10,000 gives ms. For example, 23 h elapsed leaves 3600 s, which
         // prints 1H00m00s.
         ulong ticks = ((ulong)DateTime.Now.Ticks - ultimoAnuncioVisto);
        ulong ms = ticks / 10000;
        float timeLeft = (msToWait - ms) / 1000;
        string text = string.Empty;

        text += ((int)timeLeft / 3600).ToString() +
            "H";

        // Removes whole hours so the minutes and seconds below stay under 60.
        timeLeft -= ((int)timeLeft / 3600) * 3600;


        text += ((int)timeLeft / 60).ToString("00") +
            "m";
        text += ((int)timeLeft % 60).ToString("00") +
            "s";
        panelCofre.SetActive(false);
        panelConfirmacion.SetActive(true);
        GameObject.Find("texto1").GetComponent<UnityEngine.UI.Text>().text = "Comeback tomorrow!";
        GameObject.Find("texto2").GetComponent<UnityEngine.UI.Text>().text = "Time left: " + text;

    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("El ad se mostró por completo.");
                // A finished chest ad opens the chest; any other finished ad pays 8 currency and
                // updates the stored ad count.
                if (ischest)
                {
                    ischest = false;
                    GameObject.Find("ControlJuego").GetComponent<ControlJuego>().activarCofre();
                    CurrencyController.Instance.RemoveCurrency(-ChestScript.precioCofre);
                }
                else
                {
                    CurrencyController.Instance.AddCurrency(8);


                    db.actualizarAnuncios();
                }
                break;
            case ShowResult.Skipped:
                Debug.Log("El ad se detuvo antes de terminar por completo.");
                break;
            case ShowResult.Failed:
                Debug.LogError("Hubo un error al reproducir el ad.");
                break;
        }
        ischest = false;
        panelCofre.SetActive(false);
    }

    public bool isRewardedAdReady()
    {

        // True only once more than 24 hours have passed since the stored timestamp.
        ulong ticks = ((ulong)DateTime.Now.Ticks - ultimoAnuncioVisto);
        ulong ms = ticks / 10000;
        float timeLeft = (msToWait - ms) / 1000;
  
        if (timeLeft < 0)
            return true;
        return false;
    }
}
