/*
 * Builds the daily and achievement task rows and lets the player claim finished ones through a
 * rewarded ad. Start instantiates 4 daily and 6 achievement rows from prefabs. UpdateDailyTask and
 * UpdateSuccessTask then copy progress, title and a status code from httpManager into those rows
 * and into the reach/receive flag arrays. The Recive methods read only those flags, so a claim
 * goes through only after an update has set status 2. Before any update every flag is false, and
 * each claim shows the first message.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskManager : MonoBehaviour
{
    private CanvasManager canvasManager;
    private HttpManager httpManager;
    private GameManager gameManager;

    public GameObject taskprefab_daily;
    public GameObject taskprefab_success;

    public GameObject dailytaskparent, achievetaskparent;

    /// <summary>
    /// The daily arrays have 5 slots, but only indexes 0..3 get rows and updates; the achievement
    /// arrays use all 6.
    /// </summary>
    private GameObject[] dailytask = new GameObject[5];
    private GameObject[] successtask = new GameObject[6];

    /// <summary>
    /// reach is set only by status 2 and receive only by status 3. No status sets both, so each
    /// index is in one of three states.
    /// </summary>
    private bool[] dailytaskreach = new bool[5];
    private bool[] successtaskreach = new bool[6];

    private bool[] dailytaskreceive = new bool[5];
    private bool[] successtaskreceive = new bool[6];

    // Start is called before the first frame update
    void Start()
    {
        httpManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<HttpManager>();
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        for (int i = 0; i < 4; i++)
        {
            dailytask[i] = Instantiate(taskprefab_daily);
           
            dailytask[i].transform.parent = dailytaskparent.transform;
            // The label under child 3/0 shows the row's index, e.g. the third daily row shows 2.
            dailytask[i].transform.GetChild(3).GetChild(0).GetComponent<Text>().text = i.ToString();
        }

        for (int i = 0; i < 6; i++)
        {
            successtask[i] = Instantiate(taskprefab_success);
            
            successtask[i].transform.parent = achievetaskparent.transform;
            successtask[i].transform.GetChild(3).GetChild(0).GetComponent<Text>().text = i.ToString();
        }



    }

    /// <summary>
    /// nub indexes the 5-slot arrays, so values outside 0..4 throw IndexOutOfRangeException;
    /// because reach and receive are never both true, the three branches cover every reachable
    /// state.
    /// </summary>
    public void ReciveDailyTask(int nub) 
    {
        // The index goes to httpManager.tasknub and code 6 to gameManager.rewardtype before the ad
        // is shown.
        if (dailytaskreach[nub]  && !dailytaskreceive[nub])
        {
            httpManager.tasknub = nub;
            gameManager.rewardtype = 6;
            YFAPI.ADV.YFAdvMgr.Instance.ShowExpressRewardAd();
        }
        else if (!dailytaskreach[nub] && !dailytaskreceive[nub])
        {
            // Reached by status 1 and by any index never updated, since both flags start false.
            AndroidMgr.ShowAndroidMessage("任务尚未完成");
        }
        else if (!dailytaskreach[nub] && dailytaskreceive[nub])
        {
            AndroidMgr.ShowAndroidMessage("已完成所有任务");
        }

    }

    /// <summary>
    /// Mirrors ReciveDailyTask for the 6 achievement rows, with code 7 instead of 6 and nub valid
    /// in 0..5.
    /// </summary>
    public void ReciveSuccessTask(int nub)
    {
        if (successtaskreach[nub] && !successtaskreceive[nub])
        {
            httpManager.tasknub = nub;
            gameManager.rewardtype = 7;
            YFAPI.ADV.YFAdvMgr.Instance.ShowExpressRewardAd();
        }
        else if (!successtaskreach[nub] && !successtaskreceive[nub])
        {
            AndroidMgr.ShowAndroidMessage("任务尚未完成");
        }
        else if (!successtaskreach[nub] && successtaskreceive[nub])
        {
            AndroidMgr.ShowAndroidMessage("已完成所有任务");
        }

    }

    /// <summary>
    /// Must run after Start, which creates the rows, and needs httpManager's daily arrays to hold
    /// at least 4 entries.
    /// </summary>
    public void UpdateDailyTask()
    {

        for (int i = 0; i < 4; i++)
        {
            // Progress is finished/total computed in float, e.g. 3 of 5 gives fillAmount 0.6 and
            // the label 3/5; a total of 0 does not throw here, because the division is floating
            // point.
            dailytask[i].transform.GetChild(2).GetChild(0).GetComponent<Image>().fillAmount = (float)httpManager.taskfinish_daily[i] / httpManager.tasktotal_daily[i];
            dailytask[i].transform.GetChild(2).GetChild(1).GetComponent<Text>().text = httpManager.taskfinish_daily[i].ToString() + "/" + httpManager.tasktotal_daily[i].ToString();
            dailytask[i].transform.GetChild(1).GetComponent<Text>().text = httpManager.tasktitle_daily[i];
            // Child 3 holds three status views, children 1 to 3, and one of them is shown per
            // known status; a code other than 1, 2 or 3 leaves the row's views and flags as they
            // were.
            if (httpManager.taskisfinish_daily[i] == 1)
            {
                dailytask[i].transform.GetChild(3).GetChild(1).gameObject.SetActive(true);
                dailytask[i].transform.GetChild(3).GetChild(2).gameObject.SetActive(false);
                dailytask[i].transform.GetChild(3).GetChild(3).gameObject.SetActive(false);
                dailytaskreach[i] = false;
                dailytaskreceive[i] = false;
            }
            else if (httpManager.taskisfinish_daily[i] == 2)
            {
                dailytask[i].transform.GetChild(3).GetChild(1).gameObject.SetActive(false);
                dailytask[i].transform.GetChild(3).GetChild(2).gameObject.SetActive(true);
                dailytask[i].transform.GetChild(3).GetChild(3).gameObject.SetActive(false);
                dailytaskreach[i] = true;
                dailytaskreceive[i] = false;
            }
            else if (httpManager.taskisfinish_daily[i] == 3)
            {
                dailytask[i].transform.GetChild(3).GetChild(1).gameObject.SetActive(false);
                dailytask[i].transform.GetChild(3).GetChild(2).gameObject.SetActive(false);
                dailytask[i].transform.GetChild(3).GetChild(3).gameObject.SetActive(true);
                dailytaskreach[i] = false;
                dailytaskreceive[i] = true;
            }

        }
    }

    public void UpdateSuccessTask() 
    {
        // Same mapping as UpdateDailyTask, over all 6 achievement rows and the _achieve arrays.
        for (int i = 0; i < 6; i++)
        {
            successtask[i].transform.GetChild(2).GetChild(0).GetComponent<Image>().fillAmount = (float)httpManager.taskfinish_achieve[i] / httpManager.tasktotal_achieve[i];
            successtask[i].transform.GetChild(2).GetChild(1).GetComponent<Text>().text = httpManager.taskfinish_achieve[i].ToString() + "/" + httpManager.tasktotal_achieve[i].ToString();
            successtask[i].transform.GetChild(1).GetComponent<Text>().text = httpManager.tasktitle_achieve[i];
            if (httpManager.taskisfinish_achieve[i] == 1)
            {
                successtask[i].transform.GetChild(3).GetChild(1).gameObject.SetActive(true);
                successtask[i].transform.GetChild(3).GetChild(2).gameObject.SetActive(false);
                successtask[i].transform.GetChild(3).GetChild(3).gameObject.SetActive(false);
                successtaskreach[i] = false;
                successtaskreceive[i] = false;
            }
            else if (httpManager.taskisfinish_achieve[i] == 2)
            {
                successtask[i].transform.GetChild(3).GetChild(1).gameObject.SetActive(false);
                successtask[i].transform.GetChild(3).GetChild(2).gameObject.SetActive(true);
                successtask[i].transform.GetChild(3).GetChild(3).gameObject.SetActive(false);
                successtaskreach[i] = true;
                successtaskreceive[i] = false;
            }
            else if (httpManager.taskisfinish_achieve[i] == 3)
            {
                successtask[i].transform.GetChild(3).GetChild(1).gameObject.SetActive(false);
                successtask[i].transform.GetChild(3).GetChild(2).gameObject.SetActive(false);
                successtask[i].transform.GetChild(3).GetChild(3).gameObject.SetActive(true);
                successtaskreach[i] = false;
                successtaskreceive[i] = true;
            }

        }
    }

}
