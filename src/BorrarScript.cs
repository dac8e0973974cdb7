/*
 * On a 2D collision, destroys the other object, moves the "borrar" object to a fixed local
 * position, resets this object's rotation and deactivates it.
 */
using UnityEngine;

public class BorrarScript : MonoBehaviour
{
    public RectTransform rt;

    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter2D(Collision2D col)
    {
        Destroy(col.collider.gameObject);

        GameObject.Find("borrar").transform.localPosition= new Vector3(457f,-245f,-1f);
        this.transform.localRotation = Quaternion.identity;
        gameObject.SetActive(false);
    }
}
