/*
 * Keeps Renren login fields in one static dictionary shared by every instance. A freshly
 * constructed validator, as in AddParams, therefore sees values stored earlier through AddField.
 */
using System.Collections.Generic;

public class RenrenAPIValidation
{
	public const string UID 			= "uid";
	public const string ACCESS_TOKEN 	= "access_token";
	public const string REFRESH_TOKEN 	= "refresh_token";
	public const string SESSION_KEY 	= "session_key";
	private static Dictionary<string, string> validationDict =  new Dictionary<string, string>();
	public static void AddField(string key, string val){
		// A repeated key overwrites the earlier value.
		validationDict[key] = val;
	}
	
	/// <summary>
	/// Gets the access token.
	/// </summary>
	/// <returns>
	/// The access token.
	/// </returns>
	public string GetAccessToken(){
		string accessToken = string.Empty;
		try{
            if(!validationDict.ContainsKey(ACCESS_TOKEN))
                { return accessToken;}
			accessToken = validationDict[ACCESS_TOKEN];
		}catch{
			accessToken = string.Empty;
		}
		// Every double quote is stripped, so a value stored with surrounding quotes comes back
		// bare. A missing token gives an empty string.
		accessToken = accessToken.Replace("\"", string.Empty);
		return accessToken;
	}
	
	/// <summary>
	/// Gets the session key.
	/// </summary>
	/// <returns>
	/// The session key.
	/// </returns>
	public string GetSessionKey(){
        string sessionKey = string.Empty;
        if(validationDict.ContainsKey(SESSION_KEY))
        {
           sessionKey = validationDict[SESSION_KEY];
        }
        // The same rule as the access token applies: a missing key gives an empty string and
        // quotes are removed.
        sessionKey = sessionKey.Replace("\"", string.Empty);
		return sessionKey;
	}
}
