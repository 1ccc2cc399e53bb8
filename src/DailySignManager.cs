/*
 * Marks daily-sign slots as signed by turning on child 1 of each slot. UpdateSign takes the signed
 * count from HttpManager, and SignSuccess marks the next slot and advances the local count.
 */
using UnityEngine;

public class DailySignManager : MonoBehaviour
{
    private CanvasManager canvasManager;
    private HttpManager httpManager;
    public GameObject[] dailysign;
    private int havesign;
    private bool issign;
    // Start is called before the first frame update
    void Start()
    {
        canvasManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<CanvasManager>();
        httpManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<HttpManager>();
    }

    public void UpdateSign()
    {
        // havesign copies signcount so HaveSign and SignSuccess can work without HttpManager.
        // signcount must not exceed the length of the dailysign array.
        havesign = httpManager.signcount;
        for (int i = 0; i < httpManager.signcount; i++)
        {
            dailysign[i].transform.GetChild(1).gameObject.SetActive(true);
        }
    }
    public void HaveSign()
    {
        for (int i = 0; i < havesign; i++)
        {
            dailysign[i].transform.GetChild(1).gameObject.SetActive(true);
        }
    }
    public void Sign()
    {
    }

    public void SignSuccess()
    {
        issign = true;
        dailysign[havesign].transform.GetChild(1).gameObject.SetActive(true);
        havesign += 1;
    }

}
