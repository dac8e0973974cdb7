using UnityEngine;

/* Script para arrastrar objetos para galeria.unity */
public class DragScript : MonoBehaviour
{

    private float deltaX, deltaY;
    private GameObject btnBorrar;
    private bool moveAllowed;
    
    // Start is called before the first frame update
    public void Start()
    {
        // "Botones" must be active at Start for GameObject.Find to see it. "borrar" may be
        // inactive, which is why the helper that searches inactive children is used.
        GameObject objeto = GameObject.Find("Botones");
        btnBorrar = EncontrarObjetoInactivo.EncontrarObjeto(objeto,"borrar");
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0); //Returns the touch input at the index [x]
            Vector2 touchPosition = Camera.main.ScreenToWorldPoint(touch.position); //Saves the touch input position in world coordinates

            switch (touch.phase) //Switch because phase is an enum (see unity manual)
            {
                //If we touch in the screen (i.e., 'TouchPhase.Began')
                case TouchPhase.Began:
                    //If the position of the collider coincides with the position of the finger tap
                    if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(touchPosition))
                    {
                        btnBorrar.SetActive(true);
                        deltaX = touchPosition.x - transform.position.x; //Saves the distance between the touch position and the object positions
                        deltaY = touchPosition.y - transform.position.y;
                        moveAllowed = true; //allows you to move the object bc a ball has been touched
                    }
                    break;

                //If finger is moving across the screen ( = drag)
                case TouchPhase.Moved:
                    //If the position of the collider coincides with the position of the finger tap AND the current object is selected
                    if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(touchPosition) && moveAllowed)
                    {
                        transform.position = new Vector2(touchPosition.x - deltaX, touchPosition.y - deltaY); //Update object position according to where the finger is moving (well deltaX and deltaY are taken into account)
                    }
                // Applies to every instance on any move, keeping z at -1 whether or not this
                // object was touched.
                float x = transform.localPosition.x;
                float y = transform.localPosition.y;
                //bloque que cambia la coordenada z para ponerla detras de los botones en galeria.unity
                transform.localPosition = new Vector3(x,y,-1);
                break;

                //Triggers when touch expires or ends
                case TouchPhase.Ended:

                    moveAllowed = false; //stops the movement of the object
                    // Every instance hides the delete button on Ended, including ones that were
                    // never touched.
                    btnBorrar.SetActive(false);
                    break;
            }
        }
    }
}
