/*
 * Scrolls an endless row of auction lots built from two three-house units that leapfrog each
 * other. Each unit's houses map to consecutive lot indices held in arrZone1 and arrZone2. Update
 * moves both units by the scene velocity. When one unit passes 1000 left or right, it is moved
 * 2000 to the other side, its indices are recomputed from the other unit's, and its houses are
 * reloaded. After each move, the first house found inside the centre band of the view gets its
 * info shown, and reaching 15 lots past either end blocks motion that way.
 */
using UnityEngine;

public class ZoneUnit : MonoBehaviour {

	public const int UNIT_ZONE_CNT = 3;
	private const float m_unitX = 1000.0f;
	private const float m_unitY = 0.0f;
	private const float m_unitZ = 0.0f;
	
	public Transform Unit1;
	public Transform Unit2;
	public Transform tfMove;

	public ZoneItem[] house1 = new ZoneItem[UNIT_ZONE_CNT];
	public ZoneItem[] house2 = new ZoneItem[UNIT_ZONE_CNT];
	
	private int[]	arrZone1 = new int[UNIT_ZONE_CNT];
	private int[]	arrZone2 = new int[UNIT_ZONE_CNT];
	
	/// <summary>
	/// Candidate start x offsets for Unit1, picked by index in SetStartPostion.
	/// </summary>
	private float[]	m_posX = new float[]{-260.0f, 0.0f, 260.0f };

	/// <summary>
	/// Ids 1 to 3 read arrZone1 and 4 to 6 read arrZone2, so houseId 5 gives arrZone2[1]. Id 0 or
	/// anything above 6 is out of range.
	/// </summary>
	public int GetPostCode(int houseId) {
		if(houseId > UNIT_ZONE_CNT)
			return arrZone2[houseId - 1 - UNIT_ZONE_CNT];
		else
			return arrZone1[houseId - 1];
	}

	public void SetInfoHouse1()
    {
        for(int i = 0 ; i < UNIT_ZONE_CNT ; i++)
        {
			house1[i].SetZoneInfo(arrZone1[i]);						
        }        
    }

    public void SetInfoHouse2()
    {
        for(int i = 0 ; i < UNIT_ZONE_CNT ; i++)
    	{
			house2[i].SetZoneInfo(arrZone2[i]);
    	}
    	
    }

    void Awake() {
    	SetStart(0);
    }
    
    public void SetStart(int nIdx)
    {
		int nPos = (nIdx % 3 + 1) % 3;
        // Unit1 starts at x -260 and Unit2 1000 to its right, at 740.
        SetStartPostion(0);        
        SetStartData(nIdx, 1);                
    }

    
    private void SetStartPostion(int pos)
    {
        if(pos < 0 || pos > 2) return;

        Unit1.localPosition = new Vector3(m_posX[pos], 0.0f, 0.0f);
        if(pos <= 2)
	        Unit2.localPosition = new Vector3(m_unitX + m_posX[pos], 0.0f, 0.0f);
    	else
    		Unit2.localPosition = new Vector3(-1 * m_unitX + m_posX[pos], 0.0f, 0.0f);
    }

    private void SetStartData(int nIdx, int pos)
    {

	    if(pos <= 2)
	    {

	    	// With nIdx 10 and pos 1, arrZone1 becomes 9,10,11 and arrZone2 becomes 6,7,8, so the
	    	// head index is 6 and the rail index is 11.
	    	for(int i = 0 ; i < UNIT_ZONE_CNT ; i++)
		    {
		    	arrZone1[i] = nIdx - (pos - i);
		    	arrZone2[i] = nIdx - (pos - i) - 3;	
	        }
	        
	        AuctionStreetMgr.i.m_nHeadIndx = arrZone2[0];
	        AuctionStreetMgr.i.m_nRailIndx = arrZone1[2];

	    }
	    else
	    {
	    	for(int i = 0 ; i < UNIT_ZONE_CNT ; i++)
		    {
		    	arrZone1[i] = nIdx - (pos - i);
		    	arrZone2[i] = nIdx - (pos - i) + 3;	
		    }

		    AuctionStreetMgr.i.m_nHeadIndx = arrZone1[0];
		    AuctionStreetMgr.i.m_nRailIndx = arrZone2[2];

	    }
    		
		
		SetInfoHouse1();
		SetInfoHouse2();
		
		// The house at pos holds lot nIdx, so its info opens at screen centre.
		house1[pos].OnPoint(Screen.width / 2);
    }

    void Update()
    {
		// Movement is allowed only in a heading that the end-of-street checks have not blocked.
		bool bCanMove = ((AuctionStreetScene.i.IsHeadingRight && AuctionStreetScene.i.CanHeadRight) || (!AuctionStreetScene.i.IsHeadingRight && AuctionStreetScene.i.CanHeadLeft) );
		
		// Velocity is scaled by -10 into a per-frame x offset that is applied to both units.
		if(bCanMove && AuctionStreetScene.i.IsMoving)
        	MoveUnit(-AuctionStreetScene.i.FVelocity * 10.0f);
    }

    private void MoveUnit(float fDeltaMove)
    {
		Vector3 pos1 = Unit1.localPosition;
		Vector3 pos2 = Unit2.localPosition;
		
		Unit1.localPosition = new Vector3(pos1.x + fDeltaMove , pos1.y, pos1.z);
		Unit2.localPosition = new Vector3(pos2.x + fDeltaMove , pos2.y, pos2.z);
		
		// Wrap checks use positions read before this frame's offset. A unit at 1005 jumps to -995
		// and the other is placed at 5, then the wrapped unit takes the three lots after the other
		// unit's last.
		if(pos1.x > m_unitX)
		{
			Unit1.localPosition = new Vector3(pos1.x - 2000.0f	, 0.0f, 0.0f);
			Unit2.localPosition = new Vector3(pos1.x -  m_unitX	, 0.0f, 0.0f);
						
			SetInfoHouse1(true);
		}
		else if(pos2.x > m_unitX )
		{
			Unit2.localPosition = new Vector3(pos2.x - 2000.0f	, 0.0f, 0.0f);
			Unit1.localPosition = new Vector3(pos2.x -  m_unitX	, 0.0f, 0.0f);
			
			SetInfoHouse2(true);
			
		}
		else if(pos1.x < -1000f)
		{
			// Mirror case: a unit below -1000 jumps 2000 right and takes the three lots before the
			// other unit's first.
			Unit1.localPosition = new Vector3(pos1.x + 2000.0f	, 0.0f, 0.0f);
			Unit2.localPosition = new Vector3(pos1.x +  m_unitX	, 0.0f, 0.0f);
						
			SetInfoHouse1(false);
		}
		else if(pos2.x < -1000.0f )
		{
			Unit2.localPosition = new Vector3(pos2.x + 2000.0f	, 0.0f, 0.0f);
			Unit1.localPosition = new Vector3(pos2.x +  m_unitX	, 0.0f, 0.0f);

			SetInfoHouse2(false);
		}

		CheckShowHomeInfo();
	}

	private void CheckShowHomeInfo()
	{
		// Checks house1[i] and then house2[i] for each slot, stopping at the first house whose
		// viewport x lies in 0.4 to 0.7.
		bool bFound = false;
		ZoneItem item = null;
		Vector3 viewPos = Vector3.zero;

		for(int i = 0 ; i < UNIT_ZONE_CNT ; i++)
		{
			item = house1[i];
			viewPos = Global.i.actBaseCam.camera.WorldToViewportPoint(item.transform.position);
			if(viewPos.x >= 0.4f && viewPos.x <= 0.7f)
			{
				bFound = true;
				break;
			}

			item = house2[i];
			viewPos = Global.i.actBaseCam.camera.WorldToViewportPoint(item.transform.position);
			if(viewPos.x >= 0.4f && viewPos.x <= 0.7f)
			{
				bFound = true;
				break;
			}
		}

		// item and viewPos still hold the match, and viewport x is converted back to pixels for
		// the panel offset.
		if(bFound)
			item.OnPoint(viewPos.x * Screen.width);
		else
			AuctionStreetUI.i.HideHomeInfo();
	}


	public void SetInfoHouse2(bool bInc)
	{
		// Forward gives the three lots after arrZone1's last, so 9,10,11 gives 12,13,14; backward
		// gives the three before arrZone1's first, so 6,7,8.
		if(bInc)
		 	for(int i = 0 ; i < UNIT_ZONE_CNT ; i++)
		    	arrZone2[i] = arrZone1[UNIT_ZONE_CNT - 1] + i + 1;
         else 
			for(int i = 0 ; i < UNIT_ZONE_CNT ; i++)
	        	arrZone2[i] = arrZone1[0] - (UNIT_ZONE_CNT - i);

		// Both flags are reset on each pass, so only the slot that breaks the loop leaves one
		// cleared. With m_nMaxIdx 20, heading right stops at lot 35 and heading left stops at -15,
		// and each stop shows the end notice.
		for(int i = 0 ; i < UNIT_ZONE_CNT ; i++)
		{
			AuctionStreetScene.i.CanHeadRight = true;
			AuctionStreetScene.i.CanHeadLeft= true;

	         if(AuctionStreetScene.i.IsHeadingRight && arrZone2[i] >= (AuctionStreetMgr.i.m_nMaxIdx + 15))
	         {
	            AuctionStreetScene.i.CanHeadRight = false;
	            NoticeUi.iNote(LocalLang.Park.end);
	            break;
	         }
	         
	         if(!AuctionStreetScene.i.IsHeadingRight  && arrZone2[i] <= -15 )
	         {
	            AuctionStreetScene.i.CanHeadLeft = false;
	            NoticeUi.iNote(LocalLang.Park.end);
	            break;
	         }
		}
		
		// Reloads the three houses with the new indices.
		SetInfoHouse2();
	}

	/// <summary>
	/// Same as SetInfoHouse2, with the roles of the two arrays swapped.
	/// </summary>
	public void SetInfoHouse1(bool bInc)
	{
		if(bInc)
		 	for(int i = 0 ; i < UNIT_ZONE_CNT ; i++)
		    	arrZone1[i] = arrZone2[UNIT_ZONE_CNT - 1] + i + 1;
         else 
			for(int i = 0 ; i < UNIT_ZONE_CNT ; i++)
	        	arrZone1[i] = arrZone2[0] - (UNIT_ZONE_CNT - i);
			
		for(int i = 0 ; i < UNIT_ZONE_CNT ; i++)
		{
			AuctionStreetScene.i.CanHeadRight = true;
			AuctionStreetScene.i.CanHeadLeft= true;

	         if(AuctionStreetScene.i.IsHeadingRight && arrZone1[i] >= (AuctionStreetMgr.i.m_nMaxIdx + 15))
	         {
	            AuctionStreetScene.i.CanHeadRight = false;
	            NoticeUi.iNote(LocalLang.Park.end);
	            break;
	         }
	         
	        if(!AuctionStreetScene.i.IsHeadingRight  && arrZone1[i] <= -15 )
	        {
	            AuctionStreetScene.i.CanHeadLeft = false;
	            NoticeUi.iNote(LocalLang.Park.end);
	            break;
	        }
		}
		
		SetInfoHouse1();
	}
	
	private bool bCanShowNotice = true;
}
