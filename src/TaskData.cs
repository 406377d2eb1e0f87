/*
 * Holds one player's progress on a task as a map from target type to Target. It decides completion
 * by checking that progress against the required targets of the TaskProp that TaskManager returns
 * for the same Id. Progress is written by AddTarget, AddTargetVal or SetTargetVal, then read back
 * by GetTarget or joined into text by GetTargetStr.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class TaskData : IComparable<TaskData>
{
	public string Id;

    /// <summary>
    /// 箭头从第几个开始出
    /// </summary>
    public int ArrowIdx;

    /// <summary>
    /// 遮罩从第几个开始出
    /// </summary>
    public int ShadeIdx;

    public string CompleteDate;
	
	private Dictionary<int,Target> targetDict = new Dictionary<int,Target>();

	public TaskData ()
	{
	}
	
	public void AddTarget(Target target){
		// Dictionary.Add throws if this type is already present; SetTargetVal overwrites instead.
		targetDict.Add(target.type,target);
	}
	public void AddTargetVal(int type,int addVal){
		// A missing type starts at 0, so AddTargetVal(3, 2) on an empty task leaves type 3 at 2.
		if(!targetDict.ContainsKey(type)){
			Target t = new Target();
			t.type= type;
			t.val = 0;
			targetDict[type] = t;
		}
		targetDict[type].val+=addVal;
	}
	
	public void SetTargetVal(int type,int val){
		if(!targetDict.ContainsKey(type)){
			Target t = new Target();
			t.type= type;
			t.val = 0;
			targetDict[type] = t;
		}
		targetDict[type].val = val;
	}
	
	public Target GetTarget(int type){	
		if(targetDict.ContainsKey(type)){			
			return targetDict[type];			
		}
		return null;
	}
	
	public Dictionary<int,Target> TargetDict{
		get{
			return targetDict;
		}
	}

    public string GetTargetStr()
    {
        StringBuilder result = new StringBuilder();
        foreach (Target target in TargetDict.Values)
        {
            // Zero values are skipped unless the task Id is "20002", so targets {1:3, 2:0, 5:7}
            // give "1|3,5|7".
            if (target.val == 0 && Id != "20002")
            {
                continue;
            }
            if (result.Length != 0)
            {
                result.Append(",");
            }
            result.Append(target.type + "|" + target.val);
        }
        return result.ToString();
    }

	/// <summary>
	/// 是否完成
	/// </summary>
	/// <returns></returns>
	public bool IsComplete(){
		
		TaskProp pro = TaskManager.GetTask(Id);
		if(pro==null) return false;
		// For type 9, a CompleteDate equal to today's yyyy-MM-dd string completes the task at
		// once; otherwise the target checks below still decide.
		if (pro.type == 9)
        {
            if (!CommonUtils.IsEmpty(CompleteDate) && CompleteDate.Equals(CommonUtils.GetFormatDate(DateTime.Now, "yyyy-MM-dd")))
            {
                return true;
            }
        }
        foreach (Target tar in pro.TargetDict.Values)
        {
            // Item targets ignore val and pass only if the bag holds itemId; an empty itemId
            // passes.
            if (tar.type == (int)TargetType.ITEM)
            {
                if (!CommonUtils.IsEmpty(tar.itemId) && !BagMgr.i.HasDataById(tar.itemId))
                {
                    return false;
                }
                continue;
            }
            Target target = GetTarget(tar.type);
            if (target == null)
            {
                return false;
            }
            if (tar.val > target.val)
            {
                return false;
            }
            // For task "10008" the requirement grows by the user's Ball count, capped at 6:
            // tar.val 2 with Ball 5 gives 7, cut to 6, so progress 5 fails.
            if (Id == "10008")
            {
                int need = tar.val + DataFactory.GetData<AchieveData>(DataFactory.MyUserId).Ball;
                if (need > 6)
                {
                    need = 6;
                }
                if (need > target.val)
                {
                    return false;
                }
            }
        }
        return true;
    }
	
	public int CompareTo (TaskData taskData)
    {
        // Orders by the Id string, not by number.
        return Id.CompareTo(taskData.Id);
    }
}
