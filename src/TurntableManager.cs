/*
 * Spins the wheel this component sits on, then shows the reward panel. StartTurntable sets the
 * speed to 1000 degrees per second and opens the shelter. Update lowers the speed by 100 per
 * second, so a spin lasts about 10 s and turns about 5000 degrees, roughly 14 turns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


using UnityEngine.UI;

public class TurntableManager : MonoBehaviour
{
    private CanvasManager canvasManager;
    private HttpManager httpManager;

    public GameObject turntablereward;
    private float RotateSpeed;

    int withdrawalmoney;
    bool isStart;
    int turntablenub;

    private void Start()
    {
        canvasManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<CanvasManager>();
        httpManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<HttpManager>();
        // Forces normal time scale, because both the slowdown and WaitForSeconds run on scaled
        // time.
        Time.timeScale = 1;
        RotateSpeed = 1000f;
        isStart = false;
    }

    private void Update()
    {
        if (isStart)
        {
            RotateSpeed -= Time.deltaTime * 100;

            this.transform.Rotate(new Vector3(0, 0, -RotateSpeed * Time.deltaTime));
            if (RotateSpeed < 0)
            {
                RotateSpeed = 0;
                isStart = false;
              
                StartCoroutine(TurntableShow());

            }
        }
    }

    public void StartTurntable()
    {
        isStart = true;
        RotateSpeed = 1000f;
        canvasManager.OpenShelter();
    }

    IEnumerator TurntableShow()
    {
        yield return new WaitForSeconds(0.5f);      
        turntablereward.SetActive(true);            
        canvasManager.CloseShelter();
        // The amount shown comes from httpManager.redtips, not from where the wheel stopped.
        turntablereward.transform.GetChild(2).GetComponent<Text>().text = string.Format("+{0}红包券",httpManager.redtips);


    }

    public void CloseTurntableReward()
    {
        canvasManager.UpdateUserData();
     
        turntablereward.SetActive(false);
    }


}
