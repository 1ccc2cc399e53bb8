/*
 * Flips CanvasManager.ison on each click and tracks its own state as an int, where 1 means on.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleChange : MonoBehaviour
{
    CanvasManager canvasManager;
    int ison = 1;
    // Start is called before the first frame update
    void Start()
    {
        canvasManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<CanvasManager>();
        // The state is reset to 1 at Start, so the first click sets CanvasManager.ison to false.
        ison = 1;
    }
    public void OnClick()
    {
        if (ison == 0)
        {
            ison = 1;
            canvasManager.ison = true;
        }
        else
        {
            ison = 0;
            canvasManager.ison = false;
        }    
    }
}
