/*
 * Runs one round of a sum-to-24 puzzle. GameStart fills ten columns with 100 numbered blocks.
 * CalculationAdd and CalculationReduce then keep the running total in result and the chosen values
 * in thenub, indexed by block order. Reaching exactly 24 raises the shelter, and ClearBlock scores
 * and animates the chosen blocks. DelayCleanBlock then destroys those blocks and any emptied
 * columns, and SortNub and CheckUp test whether the values left in allnub can still make 24. If
 * none can, GameOver grants a bonus, flashes and clears the board, shows one of three ad kinds,
 * raises the saved level and calls GameStart again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    CanvasManager canvasManager;
    SoundManager soundManager;
    HttpManager httpManager;
    /// <summary>
    /// The ten column objects; an entry whose gameboxnub flag is 1 has already been destroyed.
    /// </summary>
    GameObject[] gamebox = new GameObject[10];
    GameObject[] blockall = new GameObject[100];
    public GameObject gameboxparent;
    public GameObject gameboxprefab;
    public GameObject blockprefab;
    public GameObject blocktarget;
    string calculationstring = "";
    /// <summary>
    /// Values currently in the running sum, indexed by block order (column*10+row); zero marks an
    /// unchosen block, which works because no block value is ever 0.
    /// </summary>
    int[] thenub = new int[100];
    /// <summary>
    /// Value of every block still on the board, set to zero once cleared; CheckUp tests these for a
    /// remaining 24.
    /// </summary>
    int[] allnub = new int[100];
    int[] selectnub = new int[100];
    int[] sortnub = new int[100];
    int select;
    int score_reward = 1000;
    public int theorder;
    public int result;
    int score_add;
    int nub;
    int level = 1;

    int[] gameboxnub = new int[10];//标记长条
    public int lianxiao;//连续点击次数

    public int rewardtype;//点击串浮空奖励类型
    void Start()
    {
        canvasManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<CanvasManager>();
        soundManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<SoundManager>();
        httpManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<HttpManager>();
        // The saved level replaces the default of 1; DelayGameOver writes it back after each
        // round.
        level = PlayerPrefs.GetInt("level", level);
        YFAPI.ADV.YFAdvMgr.Instance.RewardVideoComplete += AD;
    }

    void Update()
    {

    }
    public void AD()
    {
        // A reward video credits the reward its button set; one shown at a level's end has none.
        if (rewardtype == 0)
        {
            return;
        }
        httpManager.AddBdorderListtwo(rewardtype);
        // Clearing it stops a later video, such as the one DelayGameOver may show, from crediting
        // the same reward again.
        rewardtype = 0;
    }
    public void GameStart()
    {
        httpManager.gametime = DateTime.Now.ToString("yyyyMMddHHmmss");//开始游戏时间
        result = 0;
        theorder = 0;
        lianxiao = 0;
        // Column flags are reset because the previous round destroyed every column.
        gameboxnub = new int[10];
        calculationstring = "";

        canvasManager.GameStart(level);//标题显示
        thenub = new int[100];
        //长的生成十个位置
        for (int i = 0; i < 10; i++)
        {
            this.gamebox[i] = Instantiate(gameboxprefab);
            this.gamebox[i].transform.parent = this.gameboxparent.transform;
            this.gamebox[i].GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        }
        //生成一百个随机数放进十个格子中
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                // Values are weighted: 0–5 (six in ten) give 1 to 8, 6–8 give 9 to 16, and 9 gives
                // 17 to 23, since Random.Range excludes its int maximum.
                int typenub = UnityEngine.Random.Range(0, 10);//随机生成数字的类型
                if (typenub < 6)//大部分是
                {
                    nub = UnityEngine.Random.Range(1, 9);
                }
                else if (typenub >= 6 && typenub < 9)//其次是
                {
                    nub = UnityEngine.Random.Range(9, 17);
                }
                else if (typenub == 9)//最次的几率
                {
                    nub = UnityEngine.Random.Range(17, 24);
                }
                allnub[i * 10 + j] = nub;//保存所有生成的特定大小随机数
                this.blockall[i * 10 + j] = Instantiate(blockprefab);
                this.blockall[i * 10 + j].transform.parent = this.gamebox[i].transform;
                // Child index nub is the face for that value, child 24 holds the value as text for
                // ClearBlock to parse back, and child 0 shows the block's order.
                blockall[i * 10 + j].transform.GetChild(nub).gameObject.SetActive(true);
                blockall[i * 10 + j].transform.GetChild(24).GetComponent<Text>().text = nub.ToString();
                blockall[i * 10 + j].transform.GetChild(0).GetComponent<Text>().text = (i * 10 + j).ToString();
                this.blockall[i * 10 + j].GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            }
        }

        StartCoroutine(CloseGrid());
    }
    IEnumerator CloseGrid()
    {
        // Once the layout has placed the blocks, disabling each GridLayoutGroup keeps the
        // remaining blocks in place instead of closing gaps when cleared ones are destroyed.
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < 10; i++)
        {
            this.gamebox[i].GetComponent<GridLayoutGroup>().enabled = false;
        }
    }

    /// <summary>
    /// 增加计算
    /// </summary>
    public void CalculationAdd(int order, int nub)
    {
        lianxiao++;
        soundManager.Audio_Click();
        result += nub;//加进去结果就增加这个数
        Debug.Log("序号" + order.ToString() + "加" + nub.ToString() + "结果" + result.ToString());
        if (result < 24)
        {
            thenub[order] = nub;//保存参与计算的值
            CalculationText();//对所有保存的参与计算的值进行文字输出
        }
        else if (result == 24)
        {
            if (lianxiao >= 4)//连续操作大于等于4才上传
            {
                httpManager.AddBdpopLogtwo(lianxiao);
            }
            // The shelter stays up through clearing and is lowered only by CheckUp when a 24
            // remains, or after the next level starts.
            canvasManager.OpenShelter();//开始遮罩
            // The final value must be stored before ClearBlock, which clears exactly the nonzero
            // entries of thenub.
            thenub[order] = nub;//保存参与计算的值
            result = 0;
            lianxiao = 0;
            canvasManager.CalculationTextChange("");//清空计算公式
            ClearBlock();
        }
        else if (result > 24)
        {
            // Example: result 20 plus a 7 gives 27, so the tap is rolled back to 20, not counted
            // and not recorded.
            lianxiao--;
            result -= nub;
        }
    }

    /// <summary>
    /// 减少计算
    /// </summary>
    public void CalculationReduce(int order, int nub)
    {
        result -= nub;//减去一个数结果就减去这个数
        thenub[order] = 0;
        Debug.Log("序号" + order.ToString() + "减" + nub.ToString() + "结果" + result.ToString());
        CalculationText();//对所有保存的参与计算的值进行文字输出
    }

    /// <summary>
    /// 文字输出
    /// </summary>
    public void CalculationText()
    {
        calculationstring = "";
        // Terms come out in block order, not tap order.
        for (int i = 0; i < 100; i++)
        {
            if (thenub[i] != 0)
            {
                calculationstring = calculationstring + "+" + thenub[i].ToString();
            }
        }

        // Under four characters the string holds at most one value, such as "+23", shown alone;
        // longer ones such as "+5+8" become "5+8=13".
        if (calculationstring.Length < 4)
        {
            calculationstring = calculationstring.TrimStart('+');
            canvasManager.CalculationTextChange(calculationstring);
        }
        else
        {
            calculationstring = calculationstring.TrimStart('+');
            calculationstring = calculationstring.Replace("++", "+");
            canvasManager.CalculationTextChange(calculationstring + "=" + result.ToString());
        }
    }

    /// <summary>
    /// 消除方块
    /// </summary>
    public void ClearBlock()
    {
        score_add = 0;
        soundManager.Audio_Clean();
        int item = 0;//用于累加分数，加的分有顺序差异
        for (int i = 0; i < 100; i++)
        {
            if (thenub[i] != 0)
            {
                blockall[i].transform.GetChild(25).gameObject.SetActive(false);//隐藏头顶上的时间钟
                blockall[i].transform.GetChild(26).gameObject.SetActive(true);//激活点击特效
                // The face to hide is found from the value text in child 24, which equals the
                // child index GameStart activated.
                blockall[i].transform.GetChild(int.Parse(blockall[i].transform.GetChild(24).GetComponent<Text>().text)).gameObject.SetActive(false);//隐藏本体
                blockall[i].transform.DOMove(blocktarget.transform.position, 1.5f);
                // Each cleared block scores 10 more than the previous one: three blocks give
                // 5+15+25 = 45.
                score_add = score_add + item * 10 + 5;
                item++;
            }
        }
        StartCoroutine(DelayCleanBlock());
    }
    IEnumerator DelayCleanBlock()
    {
        // After the wait, the chosen blocks are zeroed in both arrays so CheckUp no longer counts
        // them.
        yield return new WaitForSeconds(1);
        for (int i = 0; i < 100; i++)
        {
            if (thenub[i] != 0)
            {
                thenub[i] = 0;//清空数据
                allnub[i] = 0;//清空数据
                Destroy(blockall[i]);//清空block
            }
        }
        canvasManager.AddScore(score_add, 0);//增加分数
        // Unity destroys objects at the end of the frame, so this wait lets childCount reflect the
        // removed blocks.
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < 10; i++)//删除十个区域内被清空的
        {
            if (gameboxnub[i] == 0 && gamebox[i].transform.childCount == 0)//清空了，就删了
            {
                Debug.Log("消除长条" + i.ToString());
                // The flag keeps DelayGameOver from destroying this column again.
                gameboxnub[i] = 1;
                Destroy(gamebox[i]);
            }
        }
        yield return new WaitForSeconds(0.5f);
        SortNub();
    }

    /// <summary>
    /// 对剩余的数字进行排序
    /// </summary>
    public void SortNub()
    {
        // Cleared blocks are zero, so after the ascending bubble sort they gather at the front and
        // CheckUp skips them.
        for (int k = 0; k < allnub.Length; k++)
        {
            sortnub[k] = allnub[k];//排序的是allnub里的
        }
        for (int h = 0; h < sortnub.Length - 1; h++)
        {
            for (int j = 0; j < sortnub.Length - 1 - h; j++)
            {
                if (sortnub[j] > sortnub[j + 1])
                {
                    int t = sortnub[j + 1];
                    sortnub[j + 1] = sortnub[j];
                    sortnub[j] = t;
                }
            }
        }
        CheckUp(sortnub, sortnub.Length, 24);
    }

    /// <summary>
    /// One walk over the array, with zeros skipped, marks in reach every total up to sum that some
    /// of the values seen so far add up to. Reaching sum reopens play; otherwise GameOver runs.
    /// </summary>
    public void CheckUp(int[] sortarray, int size, int sum)//排序后的数组，数组长度，24
    {
        //注意sortarray有数为0
        bool[] reach = new bool[sum + 1];//reach[total]：前面有几个数的和为total
        // Zero is reachable with no values, which seeds every other total.
        reach[0] = true;
        for (int front = 0; front < size; front++)
        {
            if (sortarray[front] == 0)//为0就往后找
            {
                continue;
            }
            // Totals go downward so each value is used at most once; going upward would let a
            // single 8 reach 16 and then 24 by itself.
            for (int total = sum; total >= sortarray[front]; total--)
            {
                // Example with 5, 8, 11: reachable totals become {0,5}, then {0,5,8,13}, then 11
                // adds 11, 16, 19 and 24, so play continues.
                reach[total] = reach[total] || reach[total - sortarray[front]];
            }
            // One subset reaching 24 is enough to keep play possible, so the walk stops at the
            // first value that completes it.
            if (reach[sum])
            {
                Debug.Log(front.ToString() + "还有组合");
                canvasManager.CloseShelter();//关闭遮罩
                                             //继续游戏判断
                return;
            }
        }
        GameOver();//没有组合，游戏结束
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    public void GameOver()//游戏结算，奖励及下一个游戏开始
    {
        score_reward = 1000;
        int num = 0;
        for (int i = 0; i < 100; i++)
        {
            if (allnub[i] != 0)
            {
                num++;
            }
        }
        // The bonus drops 10 per block left: 12 left gives 1000 - 120 - 5 = 875, and a full board
        // of 100 gives -5.
        score_reward = score_reward - num * 10 - 5;
        canvasManager.AddScore(score_reward, 1);//增加奖励分数

        Debug.Log("游戏结束__________________________");

        StartCoroutine(DelayGameOver());
    }
    IEnumerator DelayGameOver()
    {
        // Two off/on cycles of 0.2 s each flash the surviving columns.
        for (int i = 0; i < gameboxparent.transform.childCount; i++)//长条闪烁
        {
            gameboxparent.transform.GetChild(i).gameObject.SetActive(false);
        }
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < gameboxparent.transform.childCount; i++)//长条闪烁
        {
            gameboxparent.transform.GetChild(i).gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < gameboxparent.transform.childCount; i++)//长条闪烁
        {
            gameboxparent.transform.GetChild(i).gameObject.SetActive(false);
        }
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < gameboxparent.transform.childCount; i++)//长条闪烁
        {
            gameboxparent.transform.GetChild(i).gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < 10; i++)//删除剩余的长条
        {
            // Only columns not already destroyed by DelayCleanBlock; destroying a column also
            // removes its remaining blocks.
            if (gameboxnub[i] == 0)
            {
                Destroy(gamebox[i]);
            }
        }
        yield return new WaitForSeconds(0.5f);

        //随机展示广告
        int adtype = UnityEngine.Random.Range(1, 4);
        // Random.Range(1, 4) yields 1, 2 or 3, so one of the three ad kinds is always shown.
        switch(adtype)
        {   
            case 1:
                YFAPI.ADV.YFAdvMgr.Instance.ShowExpressBannerAd();
                break;
            case 2:
                YFAPI.ADV.YFAdvMgr.Instance.ShowExpressFullScreenVideoAd();
                break;
            case 3:
                YFAPI.ADV.YFAdvMgr.Instance.ShowExpressRewardAd();
                break;
        }
        // The incremented level is saved before GameStart passes it to the title display.
        level++;
        PlayerPrefs.SetInt("level", level);
        canvasManager.CloseShelter();//关闭遮罩
        // GameStart rebuilds all hundred blocks and resets the sum state for the next round.
        GameStart();
    }

}
