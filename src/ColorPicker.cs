using UnityEngine;

/// <summary>
/// On the colour picker's root, with ExampleColorReceiver. The hue bar (ColorHuePicker and
/// Draggable) is its child and sends SetHue back up.
/// </summary>
public class ColorPicker : MonoBehaviour
{
    //Empieza en rojo
    private HSBColor color = new HSBColor(0f, 1f, 1f, 1f);

    // Start is called before the first frame update
    void Start()
    {
        // La barra de tono coloca su manija en el tono inicial
        BroadcastMessage("SetColor", color);
    }

    //Recibe el tono de la barra y avisa del nuevo color
    void SetHue(float hue)
    {
        if (hue < 0f)
            hue = 0f;
        else if (hue > 1f)
            hue = 1f;

        color.h = hue;
        SendMessage("OnColorChange", color);
    }
}
