using System.Net;
using UnityEngine;

/// <summary>
/// The answer to one request posted by HTTPBase: the HTTP status and body (or the WWW that carried it), any error
/// text, and the request itself.
/// </summary>
public class ResponseData
{
    public HttpStatusCode status;
    public string resp;
    public string respError;
    public WWW www;
    public string wwwText;
    public JSONObject sendJson;

    public void GC()
    {
        resp = null;
        respError = null;
        www = null;
        wwwText = null;
    }
}
