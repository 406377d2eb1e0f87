/*
 * Collects Renren API method names, endpoints and keys as constants and static getters. SAND_BOX
 * is a static switch read on every access. Flipping it changes the pay method name and the submit
 * order endpoint for all later calls.
 */
using UnityEngine;
using Facebook;

public class RenrenAPIConfig {
    public const string METHOD_USERS_GETINFO 	   = "users.getInfo";	
    public const string METHOD_FRIENDS_GET 		= "friends.get";
    public const string METHOD_FRIENDS_GET_FRIENDS = "friends.getFriends";
    public const string METHOD_PUBLISH_FEED 		= "feed.publishFeed";
    public const string METHOD_PUBLISH_STATUS 		= "status.set";
	
	public static bool SAND_BOX = false;
	
    public static string METHOD_PAY_REG_ORDER {
    	get{
    		// With SAND_BOX true this gives the test method name; otherwise it gives the live one.
    		return SAND_BOX ? "pay4Test.regOrder" : "pay.regOrder";
    	}
    }

    /// <summary>
    /// This is always json, and AddParams sends it as the format parameter.
    /// </summary>
    public static string Format {
    	get{
    		return "json";
    	}
    }

	public static string ApiKey {
    	get{
			return "YOUR_RENREN_API_KEY";
		}
	}
	
	public static string AppId {
		get{
			return "YOUR_RENREN_APP_ID";
		}
	}
	
	public static string AuthorizationURL {
		get{
			return "https://graph.renren.com/oauth/authorize";
		}
	}
	
	public static string AccessURL {
    	get{
			return "https://graph.renren.com/oauth/token";
    	}
	}
	
	public static string SessionURL {
    	get{
			return "https://graph.renren.com/renren_api/session_key";
    	}
	}
	
	public static string RenRenAPIURL {
		get{
			return "http://api.renren.com/restserver.do";
		}
	}
	
	public static string CallBackURL {
    	get{
			// The URL is built from UrlMgr.server on each read, so it follows any change to the
			// server address.
			return  UrlMgr.server+"renren/"; 
    	}
	}
	
	public static string PayPostOrderUrl {
    	get{
			return  UrlMgr.server+"renren/closewindow.html";
		}
	}
	
	public static string APP_URL {
    	get{
			return  "http://game.example/download/andoird.php?plat=rr"; 
    	}
	}
	
	public static string SubmitOrder {
		get{
			return  SAND_BOX ? "http://app.renren.com/pay/web4test/submitOrder"
				   : "http://app.renren.com/pay/web/submitOrder";
	    }
    }
}
