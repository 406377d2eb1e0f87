/*
 * Applies a cache-sync reply. Each "dd" entry goes to ExpAction.ExpDo with its di, lv and v
 * values, and any "bd" list goes to TaskManager.CommitAddBagData. A fixed set of cache keys is
 * then always cleared, whichever sections the reply held.
 */
using System.Collections;

public class CacheAction : AbstractBaseAction
{
    public override void DoSuccess(JSONObject json)
    {
        base.DoSuccess(json);

        if (json.RecdHasKey("dd"))
        {
            ArrayList ddRd = json.GetRecd<ArrayList>("dd");
            foreach (Hashtable dd in ddRd)
            {
                int id = CommonUtils.GetVal<int>(dd, "di");
                int lv = CommonUtils.GetVal<int>(dd, "lv");
                int val = CommonUtils.GetVal<int>(dd, "v");
                // Entries are skipped when dogDict is null or lacks the id, so dogs the player
                // does not hold never reach ExpDo.
                if (DataFactory.MyUserData.dogDict    == null || 
                    DataFactory.MyUserData.dogDict.ContainsKey(id) == false)
                    continue;

                ExpAction.ExpDo(id, lv, val);
            }
        }

        if (json.RecdHasKey("td"))
        {
        }

        if (json.RecdHasKey("bd"))
        {
            ArrayList lstBagRd = json.GetRecd<ArrayList>("bd");
            TaskManager.CommitAddBagData(lstBagRd);
        }

        CacheMng.i.DelVal("upda");  
        CacheMng.m.DelVal("md");
        CacheMng.i.DelVal("d");
        CacheMng.i.DelVal("bd_pos");
        CacheMng.i.DelVal("bd_del");
        CacheMng.i.DelVal("dd");
        CacheMng.i.DelVal("td");
    }
}
