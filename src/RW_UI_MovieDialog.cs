/*
 * OnClose destroys the dialog's whole GameObject.
 */
using UnityEngine;

public class RW_UI_MovieDialog : MonoBehaviour
{
    public void OnClose()
    {
        Destroy(gameObject);
    }
}
