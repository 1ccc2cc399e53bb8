/*
 * Claims a daily task when its button is clicked, by reading the task number from the first
 * child's Text and passing it to TaskManager.
 */
using UnityEngine;
using UnityEngine.UI;
public class DailyTaskButtonEvent : MonoBehaviour
{
    HttpManager httpManager;
    TaskManager taskManager;
    int nub;
    // Start is called before the first frame update
    void Start()
    {
        httpManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<HttpManager>();
        taskManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<TaskManager>();
    }
    public void OnClick()
    {
        // int.Parse throws if the label does not hold an integer.
        nub = int.Parse(transform.GetChild(0).GetComponent<Text>().text);
        taskManager.ReciveDailyTask(nub);
    }
}
