/*
 * When Interact is called on a frame with a click or touch, it casts a zero-length 2D ray at the
 * mouse or first touch point and stores the result in the public hit field.
 */
using UnityEngine;
public class Interactor : MonoBehaviour
{
    Touch touch;

    public RaycastHit2D hit;

    void Start()
    {

    }

    void Update()
    {

    }

    public void Interact()
    {
        if (Input.GetMouseButtonDown(0) || Input.touchCount > 0)
        {
            if (Input.GetMouseButton(0))
            {
                hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            }
            else if (Input.touchCount > 0)
            {
                touch = Input.GetTouch(0);
                hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touch.position), Vector2.zero);
            }
        }
    }
}
