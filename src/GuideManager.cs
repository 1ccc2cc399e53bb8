/*
 * Steps through a two-page guide: OpenGuide shows page one with the close button hidden, DownPage
 * and UpPage swap pages and show a message at either end, and CloseGuide hides it.
 */
using UnityEngine;

public class GuideManager : MonoBehaviour
{
    public GameObject thisguide;
    public GameObject thefirst;
    public GameObject thelast;
    public GameObject closebutton;
    int page = 1;
    void Start()
    {
        
    }

    public void OpenGuide()
    {
        thisguide.SetActive(true);
        thefirst.SetActive(true);
        thelast.SetActive(false);
        closebutton.SetActive(false);
        page = 1;
    }
    public void UpPage()
    {   
        if(page == 2)
        {
            page = 1;
            thefirst.SetActive(true);
            thelast.SetActive(false);
        }
        else
        {
            AndroidMgr.ShowAndroidMessage("当前已是第一页");
        }
    }
    public void DownPage()
    {
        // The close button appears on the first forward press and stays visible even after paging
        // back.
        closebutton.SetActive(true);
        if(page == 1)
        {
            page = 2;
            thefirst.SetActive(false);
            thelast.SetActive(true);
        }
        else
        {
            AndroidMgr.ShowAndroidMessage("当前已是最后一页");
        }
    }
    public void CloseGuide()
    {
        thisguide.SetActive(false);
    }
}
