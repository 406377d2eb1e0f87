/*
 * Chooses the server addresses at startup from Unity's build flags and Constants, logs them, then
 * clears those Constants fields.
 */
using UnityEngine;

public class UrlMgr
{
    public static string server;

    public static string downServer = "http://down.example/";
    public static string msgServer = "http://msg.example/";

    public static string battleSrv = "http://battle.example/";

    public static string cdnServer = "http://down.example/";

    public static void Init(string dbgSrv)
    {
        // Debug builds use the address passed in; other builds use Constants.onlineSrv.
        server = Debug.isDebugBuild ? dbgSrv : Constants.onlineSrv;

		downServer = Application.isEditor ? Constants.dbgLocalDown : Constants.downSrv;
		msgServer = Application.isEditor ? Constants.dbgLocalMsg : Constants.msgSrv;

        cdnServer = downServer;

        Debug.Log("[UrlMgr.Init] server : " + server);
        Debug.Log("[UrlMgr.Init] down server : " + downServer);
        Debug.Log("[UrlMgr.Init] msg server : " + msgServer);

        // Init reads these fields before clearing them, so it has to run once; a second call would
        // take nulls.
        Constants.onlineSrv = null;
        Constants.dbgOnlineSrv = null;
        Constants.dbgLocalSrv = null;
        Constants.downSrv = null;
        Constants.msgSrv = null;
    }
}
