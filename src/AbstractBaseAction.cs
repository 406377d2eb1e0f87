using UnityEngine;

/// <summary>
/// Base of the reply handlers: a reply whose "rm" is "0" goes to DoSuccess, any other to DoFail.
/// </summary>
public abstract class AbstractBaseAction : BaseAction
{
    public virtual void DoProcess(JSONObject json)
    {
        if (json.GetRecd<string>("rm") == "0")
            DoSuccess(json);
        else
            DoFail(json);
    }

    public virtual void DoSuccess(JSONObject json)
    {
    }

    public virtual void DoFail(JSONObject json)
    {
        Debug.Log("[" + GetType().Name + ".DoFail] rm : " + json.GetRecd<string>("rm") + ", send : " + json.SendDataJosn);
    }
}
