using UnityEngine;

/// <summary>
/// On the hue bar (with a BoxCollider2D): a touch that starts on the bar drags its handle, and the
/// point across the bar, from 0 at the left to 1 at the right, is sent as OnDrag.
/// </summary>
public class Draggable : MonoBehaviour
{
    public Transform handle;
    private bool arrastrando;

    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            Vector2 punto = Camera.main.ScreenToWorldPoint(touch.position);

            switch (touch.phase)
            {
                case TouchPhase.Began:
                    //Solo empieza si el dedo toca la barra
                    if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(punto))
                    {
                        arrastrando = true;
                        Arrastrar(punto);
                    }
                    break;

                case TouchPhase.Moved:
                    if (arrastrando)
                        Arrastrar(punto);
                    break;

                case TouchPhase.Ended:
                    arrastrando = false;
                    break;
            }
        }
    }

    //Calcula el punto de 0 a 1 a lo largo de la barra
    private void Arrastrar(Vector2 punto)
    {
        Bounds limites = GetComponent<Collider2D>().bounds;
        float x = (punto.x - limites.min.x) / limites.size.x;

        if (x < 0f)
            x = 0f;
        else if (x > 1f)
            x = 1f;

        Vector3 puntoBarra = new Vector3(x, 0, 0);
        SendMessage("OnDrag", puntoBarra);
        SetDragPoint(puntoBarra);
    }

    /// <summary>
    /// Moves the handle across the bar: x 0 is the left edge (-width/2), 1 the right edge
    /// (+width/2). Its y and z are kept.
    /// </summary>
    void SetDragPoint(Vector3 point)
    {
        float ancho = GetComponent<BoxCollider2D>().size.x;
        Vector3 posicion = handle.localPosition;
        handle.localPosition = new Vector3(-ancho / 2f + point.x * ancho, posicion.y, posicion.z);
    }
}
