/*
 * Parses one world broadcast string, split on '|', into a message id and parameters. For message
 * "10296" it turns item ids into display text, and it builds the shown text through MsgManager on
 * first read.
 */
using System;
using UnityEngine;

public class WorldMsgData : BaseData
{
	public const string TYPE_REDBAG = "1";
	
	public const string TYPE_FIREWORK = "2";
	
    public int id;

    private string _content;
    public string content
    {
        get
        {
            return _content;
        }
        set
        {
			// Empty input is ignored and keeps the earlier content, msgId and paramArr.
			if(CommonUtils.IsEmpty(value)) return;
            _content=value;
			
			Debug.Log("[WorldMsgData.formatMsg] content : " + _content);
			// "10296|a|b|c" gives msgId "10296" and paramArr [a, b, c].
			string[] arr = _content.Split('|');
			
			msgId = arr[0];
			
			paramArr = new string[arr.Length-1];
			for(int i = 0 ; i < arr.Length-1 ;i++ ){
				paramArr[i] = arr[i+1];
			}
            // This branch reads paramArr[1] through paramArr[3], so the message needs at least
            // four fields after the id.
            if (msgId == "10296")
            {
                string itemId = paramArr[1];
                if (ItemMgr.i.HasntData(itemId))
                {
                    paramArr[1] = string.Empty;
                }
                else
                {
                    paramArr[1] = ItemMgr.i[itemId].name;
                }
                itemId = paramArr[2];
                // For these two ids the amount in paramArr[3] plus a localized suffix replaces
                // paramArr[2]; any other id becomes the item name, or empty if the item is
                // unknown.
                if (itemId == "50300003")
                {
                    paramArr[2] = paramArr[3] + LocalLang.CommConst.STR_BONE;
                }
                else if (itemId == "50100002")
                {
                    paramArr[2] = paramArr[3] + LocalLang.CommConst.STR_MONEY;
                }
                else if (ItemMgr.i[itemId] == null)
                {
                    paramArr[2] = string.Empty;
                }
                else
                {
                    paramArr[2] = ItemMgr.i[itemId].name;
                }
            }
        }
    }

    private string msgId;
    private string _formatMsg = string.Empty;
    public string formatMsg
    {
        get
        {

			Debug.Log("[WorldMsgData.formatMsg] msg id : " + msgId);
            // The first non-empty result is cached, so setting content after the first read leaves
            // formatMsg unchanged.
            if (CommonUtils.IsEmpty(_formatMsg))
            {
                _formatMsg = MsgManager.GetMsgContent(msgId,paramArr);
            }
            return _formatMsg;
        }
    }
	
	public string[] paramArr = new string[0];
}
