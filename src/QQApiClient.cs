/*
 * Signs and sends API calls in two HTTP steps, building the same parameters as RenrenApiClient
 * from RenrenAPIConfig and RenrenAPIValidation. CallMethod posts the signing data to the game
 * server. GetSigCallBack then adds the returned sig and forwards the pending request to the Renren
 * REST endpoint.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook;

public class QQApiClient : ApiClient {
    public QQApiClient() {
    }

    public override void AddParams(JSONObject json){
		json.Add("api_key", RenrenAPIConfig.ApiKey);
		json.Add("v", "1.0");
		json.Add("session_key", new RenrenAPIValidation().GetSessionKey());
        json.Add("format", RenrenAPIConfig.Format);
	}
	
	public override void CallMethod(string methodName, JSONObject json, PlatformCallBack callback){
		json.Add("method", methodName);
		JSONObject signJson = AddParam(methodName, "method", methodName);
		AddParams(signJson);
		if(callback != null){
			// Callbacks are keyed by method name, so a second call to the same method before the
			// first returns replaces its callback.
			callbackDict[methodName] = callback;
		}
		json.Add("sg", signJson.SendDataJosn);
		Debug.Log("[RenrenApiClient.CallMethod] sigJson.SendDataJosn: " + signJson.SendDataJosn);
		HTTPBase.PostDataThread(UrlMgr.server, json, GetSigCallBack);
	}
	
	public override void GetSigCallBack(ResponseData data){
		Debug.Log("[RenrenApiClient.GetSigCallBack] data.www.text: " + data.wwwText);
		JSONObject sigjson = JSONObject.Parse(data.wwwText);
		string method = data.sendJson.GetSend<string>("method");
		// The pending request is found by method name and removed right away, so it is sent only
		// once.
		JSONObject sendjson = sigJsonDict[method];
		sigJsonDict.Remove(method);
		sendjson.Add("sig", sigjson.GetRecd<string>("sig"));

        switch (data.sendJson.GetSend<string>("cmd")) 
		{
        case "3":
			sendjson.Add("order_id", sigjson.GetRecd<string>("order_id"));
			sendjson.Add("amount", sigjson.GetRecd<string>("amount"));
			sendjson.Add("desc", sigjson.GetRecd<string>("desc"));
			break;
		default:
			break;
	    }

		HTTPBase.PostDataThread(RenrenAPIConfig.RenRenAPIURL, sendjson, new ResponseExecute(CallMethodCallBack));
	}


}
