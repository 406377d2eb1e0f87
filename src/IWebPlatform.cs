/*
 * Holds the active web platform and the friend handling shared by all web platform subclasses. The
 * static IWebPlat falls back to DftWebPlat until a login message arrives. MsgFromPlat parses that
 * message, and PlatExecute swaps iPlat to the Renren, Sina, QQ or PLG singleton before passing the
 * message on. Server messages with a known plat code go to SetPlatformServerInfo. Friend data
 * flows from GetFriendsInfoExecute into retFriendList, and on its second call ChkPlatFrds turns
 * that list into User entries and sends their ids to the game server.
 */
using System;
using System.Net.Sockets;
using System.Collections;
using UnityEngine;

public abstract class IWebPlatform : IPlatform
{
	// Web plat
	private static IWebPlatform iPlat;
	// Data of web platform
	private PlatformData platData;
	// API Client of web platform
	private ApiClient apiClient;

	/// <summary>
	/// Raw friend list waiting for the second ChkPlatFrds call; it is cleared once parsed.
	/// </summary>
	private ArrayList retFriendList;
	
	/// <summary>
	/// Counts ChkPlatFrds calls; the friend upload happens only when the count reaches exactly 2.
	/// </summary>
	private int chkCnt;
	
	protected IWebPlatform(){}


	
	/// <summary>
	/// Web IPlatform Instance
	/// </summary>
	/// <value></value>
	public static IWebPlatform IWebPlat {
		get{
			if (iPlat == null)
			{
				// This is a lazily chosen default that stays in place until PlatExecute or SetPlat
				// replaces it.
				iPlat = DftWebPlat.GetInstance();
			}
			return iPlat;
		}
	}
	
	public static void Logout(){
		// Only the shared pointer is cleared; each subclass drops its own singleton through its
		// SubLogout.
		iPlat = null;
	}
	
	/// <summary>
	/// Messages the form plat.
	/// This function will be invoked when 
	/// login successfully or social friends info arrived. 
	/// </summary>
	/// <param name='val'>
	/// Value.
	/// </param>
	public override void MsgFromPlat(string val){
		base.MsgFromPlat(val);
		
		JSONObject json = new JSONObject();
		// The returned object replaces the empty one created above.
		json = json.ParseRecdJosn(val);
		PlatExecute(json);
	}
	
	private void PlatExecute(JSONObject json){
		string platStr = json.GetRecd<string>("plat");
		switch(platStr){
		case "rr":
			iPlat = RenrenPlatform.GetInstance();
			// iPlat was just assigned, so IWebPlat returns the new singleton rather than the
			// default.
			IWebPlat.SetPlatformInfo(json);
			break;
		case "xl":
			iPlat = SinaPlatform.GetInstance();
			IWebPlat.SetPlatformInfo(json);
			break;
        case "qq":
		    Debug.Log ("QQ Plat from init..........................");
            iPlat = QQPlatform.GetInstance();
			IWebPlat.SetPlatformInfo(json);
            break;
        case "plg_web_de":
            iPlat = PlgWebPlat.i;
            IWebPlat.SetPlatformInfo(json);
            break;
		// An unknown plat value leaves the current platform unchanged.
		default:
			break;
		}
	}
	
	/// <summary>
	/// Sets the plat.
	/// </summary>
	/// <param name='webPlat'>
	/// Web plat.
	/// </param>
	public static void SetPlat(IWebPlatform webPlat){
		iPlat = webPlat;
	}
	
		
	/// <summary>
	/// Platforms the message from server.
	/// </summary>
	/// <param name='json'>
	/// Json.
	/// </param>
	public override void PlatformServerMsg(JSONObject json){
		// The plat code is read from the send side of the message. The same codes appear as fp
		// values in ChkPlatFrds and as platCmd on login.
		string platStr = json.GetSend<string>("plat");
		Debug.Log("IWbPlatForm platform:" + platStr);
		
		switch (platStr)
		{
		case "161":
		case "162":
		case "163":
        case "6":
        case "7":
        case "201":
			// This is called on the object that received the server message, so the subclass
			// override decides what happens.
			SetPlatformServerInfo(json);
			break;
        default:
			break;
		}
	}
	
	protected override PlatformData GetPlatData(){
		return platData;
	}
	
	public void SetPlatData(PlatformData platData)
	{
		this.platData = platData;
		// The data object is initialised as soon as it is attached, so subclasses only need to
		// pass a new PlatformData.
		this.platData.Init();
	}
	
	/// <summary>
	/// Api client of Platpform, used to call platform API.
	/// </summary>
	/// <value></value>
	public ApiClient ApiClient{
		get{return apiClient;}
		set{apiClient = value;}
	}
	
	/// <summary>
	/// 设置平台Info信息
	/// </summary>
	/// <param name='json'>
	/// 平台信息
	/// </param>
	public virtual void SetPlatformInfo(JSONObject json) {}

    public override void SetPlatformServerInfo(JSONObject json){}
    
    /// <summary>
    /// Gets the info.
    /// </summary>
	public virtual void GetInfo(JSONObject json){}

	/// <summary>
	/// Gets the friends identifier.
	/// </summary>
	public virtual void GetFriendsId(JSONObject jsons){}

	public virtual void GetFriendsInfo(JSONObject jsons) {}

    public override void PublishFeed(string feedId, params string[] argus) {}
	
	public override void PublishStatus(string status) {}
	

	public override void PublishStatusExecute(JSONObject json, JSONObject preJson){}
	
	public virtual void GetInfoExecute(JSONObject json , JSONObject preJson){}
	
	public virtual void GetFriendsIdExecute(JSONObject json, JSONObject preJson){}
	
	public override void PublishFeedExecute(JSONObject json, JSONObject preJson){}
	
	public virtual void GetFriendsInfoExecute( JSONObject json , JSONObject preJson)
	{
		// Renren and PLG replies are the friend array itself, while Sina and QQ wrap it under
		// users. Any other platform keeps whatever list was stored earlier.
		switch(Native.i.myPlat){
		    case MyPlat.WEB_RR:
		    case MyPlat.PLG_WEB_DE:
               retFriendList = json.RecdList;
		       break;
		    case MyPlat.WEB_SINA:
               retFriendList = json.GetRecd<ArrayList>("users");
		       break;
		    case MyPlat.WEB_QQ:
               retFriendList = json.GetRecd<ArrayList>("users");
		       break;
        }
        ChkPlatFrds();
	}

	private void ParseFriendList(ArrayList list)
	{
        // A missing list adds no friends, but ChkPlatFrds still goes on to send the current ids.
        if(list == null)return;
		foreach(Hashtable frdJson in list)
		{
		    string id = string.Empty;
		    switch(Native.i.myPlat)
		    {
		    case MyPlat.WEB_RR:
		    case MyPlat.WEB_SINA:
		    	id = CommonUtils.GetVal<string> (frdJson ,"id");
		        break;
		    case MyPlat.PLG_WEB_DE:
		        id= CommonUtils.GetVal<string>(frdJson, "uid");
                break;
            }
		    
		    // Friends already known by platform id are skipped, so a repeated list adds no
		    // duplicates.
		    if (ParkMgr.i.HasFrdByPlatId(id)) continue;

			User user = new User();
			// The platform id doubles as the server id for these friend records.
			user.sId = id;
			user.platId = id;
			
			switch(Native.i.myPlat)
			{
			case MyPlat.WEB_QQ:
			   user.uNick = CommonUtils.GetVal<string>(frdJson, "name");
			   user.uPicUrl = CommonUtils.GetVal<string>(frdJson, "headurl");
               break;
			case MyPlat.WEB_RR:
			   user.uPicUrl = frdJson["headurl"] as string;
			   break;
			case MyPlat.WEB_SINA:
			   user.uNick = CommonUtils.GetVal<string>(frdJson, "name");
			   user.uNick = user.uNick.Replace("&#x","\\u").Replace(";",string.Empty);
			   user.uNick = CommonUtils.ToGB2312(user.uNick);
			   user.uPicUrl = CommonUtils.GetVal<string>(frdJson, "profile_image_url");
			   break;
			case MyPlat.PLG_WEB_DE:
			   user.uNick = CommonUtils.GetVal<string>(frdJson, "firstname");
			   user.uPicUrl = CommonUtils.GetVal<string>(frdJson, "thumbnailurl");
			   // uIsBoy is true only when gender is exactly male.
			   user.uIsBoy = CommonUtils.GetVal<string>(frdJson, "gender") == "male";
			   break;
			}
			
            PlatData.AddFrd(user);
		}
	}
	
	public override void ChkPlatFrds(){
		chkCnt++;
		// Only the second call does the work. Earlier calls just count, and later ones do nothing
		// because chkCnt keeps growing.
		if(chkCnt == 2){
            ParseFriendList(retFriendList);
			retFriendList = null;
		JSONObject json =new JSONObject();
		// The ids are read through IWebPlat, so they come from the active platform's data.
		string ustr = IWebPlat.PlatData.GetFrdIds();
		json.Add("m", "u");
		// The request carries m=u, cmd=7, fp set to the platform code and cu set to the friend id
		// string.
		json.Add("cmd", "7");
		switch(Native.i.myPlat){
		    case MyPlat.WEB_RR:
		        json.Add("fp", "6");
		        break;
		    case MyPlat.WEB_SINA:
		        json.Add("fp", "7");
		        break;
		    case MyPlat.WEB_QQ:
		        json.Add ("fp","201");
		        break;
		    case MyPlat.PLG_WEB_DE:
		        json.Add("fp","161");
		        break;
		    default:
		        // Other platforms fall back to the code stored at login in Native.i.platCmd.
		        json.Add("fp", Native.i.platCmd);
		        break;
		}
		
		json.Add("cu", ustr);
		GameUtils.SendMsg(json);
		}

	}

}
