/*
 * Describes a task definition: text, rewards, guide arrow and shade placement, and the required
 * targets keyed by type. Target is the type–value pair used both here for requirements and in
 * TaskData for progress.
 */
using System.Collections.Generic;
using UnityEngine;


public class TaskProp
{
	public string Id;

	public string name;
	
	public int type;
	
	public string content;
	
	public int Val;
	
	public string pre;
	
	public int lvl;
	
	public string item;
	
	public string PreItem;

	public int RMB;

	/// <summary>
	/// 奖励的金币
	/// </summary>
	public int money; 
	
	/// <summary>
	/// 奖励的经验
	/// </summary>
	public int exp;
	
	public string img;	

    /// <summary>
    /// 指引箭头指向的游戏物体
    /// </summary>
    public int[] Arrow;

    /// <summary>
    /// 指引箭头打开的位置
    /// </summary>
    public Vector2[] Pos;

    /// <summary>
    /// 遮罩坐标
    /// </summary>
    public float[][] Shadepos;

    /// <summary>
    /// 方向，用于判断是左箭头还是右箭头，左|右
    /// </summary>
    public int[] direct;

	public string rewardTxt = string.Empty;

	public TaskProp ()
	{
	}
	
	
	/// <summary>
	/// Stays null until the first AddTarget, so before then TargetDict returns null and GetTarget
	/// throws; a repeated type replaces the earlier Target.
	/// </summary>
	Dictionary<int,Target> targetDict;
	public void AddTarget(Target target){
		if(targetDict == null){
			targetDict = new Dictionary<int,Target>();
		}
		targetDict[target.type] = target;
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
}
public class Target{
	public int type;
	public int val;
	/// <summary>
	/// TargetType.ITEM 时使用
	/// </summary>
	public string itemId;
	
}
