/*
 * Scene object that shows a worship button and hides it again after five seconds, unless
 * ResetTimer stops the countdown. Clicking the button opens WorshipUI for the BagItem given to
 * SetItem. Any open panel is closed first, so the new panel gets the current item.
 */
using UnityEngine;

public class Worship : MouseGo
{
    public GameObject btnWorship;


    private float timer = 5f;
    BagItem mData;
    void Update()
    {
        // A timer of -1 means idle; the countdown only runs while the value is positive.
        if(timer > 0)
        {
            timer -= Time.deltaTime;
            if(timer <= 0)
            {
                HideBtnWorship();
                timer = -1f;
            }
        }
    }

    public void ResetTimer()
    {
        timer = -1f;
    }

    public void SetItem(BagItem data)
    {
        mData = data;
    }

    public void HideBtnWorship()
    {
        btnWorship.SetActive(false);
    }

    public void ShowBtnWorship()
    {
        btnWorship.SetActive(true);
        timer = 5f;
    }

    public void OnBtnClick(GameObject obj)
    {
        if (obj == btnWorship)
        {
            if (WorshipUI.i == null)
            {
                WorshipUI.OpenUI(mData);
            }
            else
            {
                WorshipUI.i.CloseUI();
                WorshipUI.OpenUI(mData);
            }
        }
    }

    public override void MouseDown(Transform tf1, Vector3 posi)
    {
        OnBtnClick(tf1.gameObject);
    }
}
