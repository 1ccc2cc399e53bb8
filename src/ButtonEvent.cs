/*
 * Toggles a number button's selection. Selecting adds its value to GameManager's result unless the
 * total would pass 24, deselecting removes it again, and child 25 shows the selected state.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonEvent : MonoBehaviour
{
    GameManager gameManager;
    CanvasManager canvasManager;
    bool isClick;
    bool istheone;
    int buttonnub;
    int order;
    // Start is called before the first frame update
    void Start()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        canvasManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<CanvasManager>();
    }
    public void OnClick()
    {
        // The value comes from child 24 and the order from child 0, and both are parsed again on
        // every click.
        buttonnub = int.Parse(transform.GetChild(24).GetComponent<Text>().text);
        order = int.Parse(transform.GetChild(0).GetComponent<Text>().text);
        if (isClick == false)
        {
            // Example: result 20 plus value 5 is 25, so a tip is shown and nothing changes.
            if (gameManager.result + buttonnub <= 24)
            {
                isClick = true;
                transform.GetChild(25).gameObject.SetActive(true);
                gameManager.CalculationAdd(order, buttonnub);
            }
            else
            {
                canvasManager.TipsBox("选择超出24!!!");
            }
        }
        else
        {
            isClick = false;
            transform.GetChild(25).gameObject.SetActive(false);
            gameManager.CalculationReduce(order, buttonnub);
        }
    }
}
