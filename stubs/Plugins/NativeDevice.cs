// Stands in for the device side of the game's native plug-in: the iOS/Android code behind NativeToolkitBinding
// (licence check, store billing, platform SDK sign-in, pickers, screen shot, storage, analytics). As native code
// does with UnitySendMessage, it answers by a message to the "Global" object, delivered on a later frame.
// The licence check always refuses ("0"), billing never gives a receipt, sign-in answers "not signed in",
// the pickers give no picture, the screen shot is blank (nothing is drawn), analytics marks are dropped.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class NativeDevice : MonoBehaviour
{
	const string NOT_SIGNED_IN = "{\"m\":\"lg\",\"rs\":\"0\"}";

	static NativeDevice runner;
	static List<string[]> queued = new List<string[]>();
	static List<string[]> due = new List<string[]>();
	// The plug-in is told the game server's address; nothing here calls it.
	public static void Init(string server)
	{
	}

	// UnitySendMessage("Global", method, arg) as the device sends it.
	static void Answer(string method, string arg)
	{
		if (runner == null)
		{
			GameObject go = new GameObject("NativeDevice");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<NativeDevice>();
		}
		queued.Add(new string[] { method, arg });
	}

	void Update()
	{
		if (due.Count == 0 && queued.Count == 0)
			return;
		List<string[]> now = due;
		due = queued;
		queued = new List<string[]>();
		if (now.Count == 0)
			return;
		GameObject global = GameObject.Find("Global");
		if (global == null && Global.i != null)
			global = Global.i.gameObject;
		foreach (string[] msg in now)
		{
			Debug.Log("[NativeDevice] " + msg[0] + "(\"" + msg[1] + "\")");
			if (global != null)
				global.SendMessage(msg[0], msg[1]);
		}
	}

	public static void ChkBusi()
	{
		Answer("DoChkBusi", "0");
	}

	// A device id made once and kept under the persistent path.
	public static string GetMeid()
	{
		// The getter makes the folder.
		string path = Path.Combine(Application.persistentDataPath, "meid");
		if (File.Exists(path))
			return File.ReadAllText(path).Trim();
		string meid = Guid.NewGuid().ToString("N");
		File.WriteAllText(path, meid);
		return meid;
	}

	public static void Exit()
	{
		Application.Quit();
	}

	// openMarket, createDialog, pay, PaySuccess, pcm*: nothing comes back.
	public static void CallNative(string method, object[] param)
	{
		Debug.Log("[NativeDevice.CallNative] " + method);
	}

	public static bool HasSDCard()
	{
		return true;
	}

	public static string GetExternalStorageDirectory()
	{
		return Folder("sdcard");
	}

	public static string GetWriteFileDir()
	{
		return Folder("files");
	}

	static string Folder(string name)
	{
		string path = Path.Combine(Application.persistentDataPath, name) + "/";
		Directory.CreateDirectory(path);
		return path;
	}

	// A native view (camera, mail, offer wall, partner centre) that the player leaves without a result.
	public static void OpenView(string viewController, string rwPath)
	{
		Debug.Log("[NativeDevice.OpenView] " + viewController);
	}

	public static void OpenOfferWall()
	{
		Debug.Log("[NativeDevice.OpenOfferWall]");
	}

	public static void ChooseImg(string path, int w, int h)
	{
		Answer("ChooseOk", "close");
	}

	// A blank picture (a white pixel: nothing is drawn) saved at path, answered with "path,time".
	static readonly byte[] blankPng = Convert.FromBase64String(
		"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGP4DwQACfsD/fteaysAAAAASUVORK5CYII=");

	public static void CropScreenShot(string path)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, blankPng);
		Answer("CallbackScreenShot", path + "," + DateTime.Now.ToString("yyyy-MM-dd HH:mm"));
	}

	// The store answers with no receipt.
	public static void Purchase(string productId, string userId)
	{
		Answer("BuyReceiveExecute", string.Empty);
	}

	// A payment order handed to a pay SDK that is never paid; the SDK tells nobody.
	public static void OrderPay(string order, string amount, string callBackUrl)
	{
		Debug.Log("[NativeDevice.OrderPay] " + order);
	}

	public static bool HasSession()
	{
		return false;
	}

	public static void SignIn()
	{
		Answer("MsgFromPlat", NOT_SIGNED_IN);
	}

	public static void SignOut()
	{
	}

	// Feed dialogs, invitations, rankings and achievements of a platform SDK the player is not signed in to.
	public static void PlatCall(string what, object val)
	{
		Debug.Log("[NativeDevice.PlatCall] " + what);
	}

	public static void Mark(string name, object val)
	{
	}
}
