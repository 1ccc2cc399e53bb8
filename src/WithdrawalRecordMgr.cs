using UnityEngine;
using UnityEngine.UI;

public class WithdrawalRecordMgr : MonoBehaviour
{
    private HttpManager httpManager;

    public GameObject recordparent;
    public GameObject recordprefab;


    // Start is called before the first frame update
    void Start()
    {
        httpManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<HttpManager>();
    }

    /// <summary>
    /// Clears the rows drawn before, then draws one row per record.
    /// </summary>
    public void  StartUpdateRecord()
    {
        foreach (Transform row in recordparent.transform)
        {
            Destroy(row.gameObject);
        }
        recordparent.transform.DetachChildren();
        // recordnub must not exceed the length of addtime or withdrawalprice.
        for (int i = 0; i< httpManager.recordnub; i++)
        {
            GameObject go = Instantiate(recordprefab);
            go.transform.parent = recordparent.transform;
            go.transform.GetChild(0).GetComponent<Text>().text = httpManager.addtime[i];
            go.transform.GetChild(1).GetComponent<Text>().text = httpManager.withdrawalprice[i];

        }


    }
}
