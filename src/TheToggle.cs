using UnityEngine;
using UnityEngine.UI;
public class TheToggle : MonoBehaviour
{
    CanvasManager canvasManager;
    bool ison;
    // Start is called before the first frame update
    void Start()
    {
        canvasManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<CanvasManager>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Flips a local flag and copies it into cantonext. The flag starts false, so the first click
    /// sets true; the toggle must start unchecked to stay in step.
    /// </summary>
    public void Onclick()
    {
        if (ison == false)
        {
            ison = true;
            canvasManager.cantonext = true;
        }
        else
        {
            ison = false;
            canvasManager.cantonext = false;
        }
    }
}
