/*
 * Runs a three-reel slot animation lasting about five seconds. Each reel is a Transform, and the
 * child at index 1 is the one compared between reels; one step moves child 0 to the end, rolling
 * the strip by one. StartSlot sets isStart, starts the 6-second countdown slottime and opens the
 * shelter. Update then steps each reel whenever its own timer slotspeedN drops below 0, and
 * reloads that timer with an interval chosen by the current slottime band. Below 1 second the
 * reels stop, reel 3 is forced off the other two symbols, and RewardShow shows and hides the
 * reward panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SlotManager : MonoBehaviour
{

    private CanvasManager canvasManager;
    public Transform slot1, slot2, slot3;

    /// <summary>
    /// slottime counts down from 6; each slotspeedN is a per-reel countdown to that reel's next
    /// step, reloaded with the current band's interval after every step.
    /// </summary>
    private float slottime = 6, slotspeed1 = 0.05f, slotspeed2 = 0.05f, slotspeed3 = 0.05f;
    bool isStart;

    public GameObject slotreward;

    // Start is called before the first frame update
    void Start()
    {
        canvasManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<CanvasManager>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isStart)
        {
            slottime -= Time.deltaTime;

            // In the first second every reel steps each 0.05 s.
            if (slottime >= 5)
            {
                if (slotspeed1 < 0)
                {
                    
                    slot1.GetChild(0).SetAsLastSibling();
                    slotspeed1 = 0.05f;
                }
                else
                {
                    slotspeed1 -= Time.deltaTime;
                }

                if (slotspeed2 < 0)
                {
                    
                    slot2.GetChild(0).SetAsLastSibling();
                    slotspeed2 = 0.05f;
                }
                else
                {
                    slotspeed2 -= Time.deltaTime;
                }

                if (slotspeed3 < 0)
                {
                    
                    slot3.GetChild(0).SetAsLastSibling();
                    slotspeed3 = 0.05f;
                }
                else
                {
                    slotspeed3 -= Time.deltaTime;
                }
            }
          
            else if (slottime >= 4.5 && slottime < 5)
            {
                // Bands slow reel 1 first: its interval grows to 0.1, 0.5 and then 1 s, while
                // reels 2 and 3 follow the same pattern one and two bands later. A new interval
                // takes effect only after the step that reloads the timer.
                if (slotspeed1 < 0)
                {
                    slot1.GetChild(0).SetAsLastSibling();
                    slotspeed1 = 0.1f;
                }
                else
                {
                    slotspeed1 -= Time.deltaTime;
                }

                if (slotspeed2 < 0)
                {
                    slot2.GetChild(0).SetAsLastSibling();
                    slotspeed2 = 0.05f;
                }
                else
                {
                    slotspeed2 -= Time.deltaTime;
                }

                if (slotspeed3 < 0)
                {
                    slot3.GetChild(0).SetAsLastSibling();
                    slotspeed3 = 0.05f;
                }
                else
                {
                    slotspeed3 -= Time.deltaTime;
                }
            }

            else if (slottime >= 4 && slottime < 4.5)
            {
                if (slotspeed1 < 0)
                {                   
                   
                    slot1.GetChild(0).SetAsLastSibling();
                    slotspeed1 = 0.5f;
                }
                else
                {
                    slotspeed1 -= Time.deltaTime;
                }

                if (slotspeed2 < 0)
                {
                    slot2.GetChild(0).SetAsLastSibling();
                    slotspeed2 = 0.1f;
                }
                else
                {
                    slotspeed2 -= Time.deltaTime;
                }

                if (slotspeed3 < 0)
                {
                    slot3.GetChild(0).SetAsLastSibling();
                    slotspeed3 = 0.05f;
                }
                else
                {
                    slotspeed3 -= Time.deltaTime;
                }
            }

            else if (slottime >= 3 && slottime < 4)
            {
                if (slotspeed1 < 0)
                {
                   
                   
                    slot1.GetChild(0).SetAsLastSibling();
                    slotspeed1 = 1;
                }
                else
                {
                    slotspeed1 -= Time.deltaTime;
                }

                if (slotspeed2 < 0)
                {
                    slot2.GetChild(0).SetAsLastSibling();
                    slotspeed2 = 0.5f;
                }
                else
                {
                    slotspeed2 -= Time.deltaTime;
                }

                if (slotspeed3 < 0)
                {
                    slot3.GetChild(0).SetAsLastSibling();
                    slotspeed3 = 0.1f;
                }
                else
                {
                    slotspeed3 -= Time.deltaTime;
                }
            }

            else if (slottime >= 2 && slottime < 3)
            {
                // From 3 s down, reel 1 is no longer stepped, so its symbol is final; reel 2 stops
                // the same way below 2 s, apart from the duplicate check.
                if (slotspeed2 < 0)
                {
                    slot2.GetChild(0).SetAsLastSibling();
                    slotspeed2 = 1;
                }
                else
                {
                    slotspeed2 -= Time.deltaTime;
                }

                if (slotspeed3 < 0)
                {
                    slot3.GetChild(0).SetAsLastSibling();
                    slotspeed3 = 0.5f;
                }
                else
                {
                    slotspeed3 -= Time.deltaTime;
                }
            }

            else if (slottime >= 1 && slottime < 2)
            {
               

                // Keeps reel 2 off reel 1's symbol: on each frame in this band where the names
                // match, reel 2 is stepped once without waiting for its timer.
                if (slot2.GetChild(1).name == slot1.GetChild(1).name)
                {
                    Debug.Log("重复2");
                    slot2.GetChild(0).SetAsLastSibling();
                }

                if (slotspeed3 < 0)
                {
                    slot3.GetChild(0).SetAsLastSibling();
                    slotspeed3 = 1;
                }
                else
                {
                    slotspeed3 -= Time.deltaTime;
                }
            }

            else if (slottime < 1)
            {
                // isStart is cleared and slottime reset here, so this branch runs once per spin
                // and a later StartSlot begins again from 6.
                isStart = false;
                slottime = 6f;
                // Reel 3 is stepped until it matches neither other reel.
                while (slot3.GetChild(1).name == slot1.GetChild(1).name || slot3.GetChild(1).name == slot2.GetChild(1).name)
                {
                    // Reel 3 needs at least one child whose name differs from both other reels'
                    // symbols, or this loop never ends.
                    Debug.Log("重复3");
                    slot3.GetChild(0).SetAsLastSibling();
                }
                StartCoroutine(RewardShow());

            }
           
        }

    }

    /// <summary>
    /// Meant for when no spin is running; the slotspeedN timers are not reset, so the first steps
    /// use whatever values they held after the last spin.
    /// </summary>
    public void StartSlot()
    {
        isStart = true;
        slottime = 6;
        canvasManager.OpenShelter();

    }

    /// <summary>
    /// Waits 0.5 s, shows slotreward for 1.5 s, then hides it and closes the shelter StartSlot
    /// opened, so the shelter stays up about 2 s after the reels stop.
    /// </summary>
    IEnumerator RewardShow() 
    {
        yield return new WaitForSeconds(0.5f);
        slotreward.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        slotreward.SetActive(false);
        canvasManager.CloseShelter();
    }
}
