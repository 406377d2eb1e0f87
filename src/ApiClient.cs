using System.Collections.Generic;

/// <summary>
/// Calls a social site's API. A call's parameters are gathered per method (AddParam); the game server signs them,
/// the client sends them to the site, and the site's answer goes to the callback given for the method, with the
/// request that was sent.
/// </summary>
public abstract class ApiClient {
	// The callback of each method called, until its answer arrives.
	protected Dictionary<string, PlatformCallBack> callbackDict = new Dictionary<string, PlatformCallBack>();
	// The parameters to sign and send, per method.
	protected Dictionary<string, JSONObject> sigJsonDict = new Dictionary<string, JSONObject>();

	// The parameters every call of the site carries.
	public abstract void AddParams(JSONObject json);

	public abstract void CallMethod(string methodName, JSONObject json, PlatformCallBack callback);

	// The game server's signature of a call has arrived.
	public abstract void GetSigCallBack(ResponseData data);

	// Adds key/value pairs to the parameters of methodName and gives them.
	public JSONObject AddParam(string methodName, params string[] keyVals) {
		JSONObject json;
		if (!sigJsonDict.TryGetValue(methodName, out json)) {
			json = new JSONObject();
			sigJsonDict[methodName] = json;
		}
		for (int n = 0; n + 1 < keyVals.Length; n += 2) {
			json.Add(keyVals[n], keyVals[n + 1]);
		}
		return json;
	}

	// The site's answer to a call.
	public void CallMethodCallBack(ResponseData data) {
		string method = data.sendJson.GetSend<string>("method");
		PlatformCallBack callback;
		if (method == null || !callbackDict.TryGetValue(method, out callback)) {
			return;
		}
		callbackDict.Remove(method);
		callback(JSONObject.Parse(data.wwwText), data.sendJson);
	}
}
