/*
 * Switches the store between a pack panel, an item panel and a chest panel, showing the item
 * button row only with items.
 */
using UnityEngine;

public class StoreControl : MonoBehaviour
{
    public GameObject pack;
    public GameObject items;
    public GameObject cofre;

    public AudioSource audioClick;
    public GameObject btnsItems;
    public GameObject[] itemsPaneles;
    static StoreControl instance;
    public static StoreControl Instance { get => instance; set => instance = value; }

    void Start()
    {
        

    }

    public void Awake()
    {
        // Each Awake overwrites the static reference, so with several copies the last one to wake
        // is what Instance returns.
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void cambiarPestañaItem(int numero)
    {


    }


    public void cambiarPantalla(string tipo)
    {
        audioClick.Play();
        //Acciones para los cofres
        if (tipo.Equals("cofre"))
        {
            items.SetActive(false);
            pack.SetActive(false);
            cofre.SetActive(true);
            btnsItems.SetActive(false);
        }
        else if (tipo.Equals("packs"))
        {
            items.SetActive(false);
            cofre.SetActive(false);
            pack.SetActive(true);
            btnsItems.SetActive(false);
        }
        if (tipo.Equals("items"))
        {
            pack.SetActive(false);
            cofre.SetActive(false);
            items.SetActive(true);
            btnsItems.SetActive(true);

        }
    }
}
