/*
 * Lets a UI button be dragged by the first finger on the screen and removed when a delete toggle
 * is on. Update polls that touch each frame. Began stores the finger-to-object offset and sets
 * moveAllowed only if this object is the EventSystem's selected object by name. Moved follows the
 * finger using that offset, and Ended clears the flag.
 */
using System;

/* Clase para utilizar los botones como elementos drag&drop  */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/* Usado por la Galeria.unity */
public class DragButton : MonoBehaviour
{
    /// <summary>
    /// Offset in world units: a touch at (3,2) on an object at (1,1) stores (2,1), and the finger
    /// at (5,4) then puts the object at (3,3).
    /// </summary>
    private float deltaX;
    private float deltaY;

    private bool moveAllowed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /* Metodo para eliminar un item de la interfaz de galeria.unity*/
    public void Delete()
    {
        // Destroys only while the toggle named tgDelete is on; otherwise a tap does nothing.
        Toggle tgDelete = GameObject.Find("tgDelete").GetComponent<Toggle>();
        if (tgDelete != null && tgDelete.isOn == true)
        {
            Destroy(GameObject.Find(name).gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            Vector2 touchPosition = Camera.main.ScreenToWorldPoint(touch.position);

            switch (touch.phase)
            {
                case TouchPhase.Began:
                    if (EventSystem.current.currentSelectedGameObject != null
                            && EventSystem.current.currentSelectedGameObject.name.Equals(name))
                    {
                        deltaX = touchPosition.x - transform.position.x;
                        deltaY = touchPosition.y - transform.position.y;
                        moveAllowed = true;
                        Debug.Log(name);
                    }
                    break;

                case TouchPhase.Moved:
                    if (EventSystem.current.currentSelectedGameObject != null)
                    {
                        if (EventSystem.current.currentSelectedGameObject.name.Equals(name) && moveAllowed)
                        {
                            transform.position = new Vector2(touchPosition.x - deltaX, touchPosition.y - deltaY);
                        }
                        Debug.Log(name);
                    }
                    // Runs on every Moved frame for every instance, dragged or not, and pins local
                    // z at -1.
                    float x = transform.localPosition.x;
                    float y = transform.localPosition.y;
                    transform.localPosition = new Vector3(x, y, -1);
                    break;

                case TouchPhase.Ended:
                    moveAllowed = false;
                    break;
            }
        }
    }
}
