// Stand-in for the Google Play expansion-file (OBB) downloader plug-in: not running on Android, so there is no
// expansion file and nothing to fetch.
public class GooglePlayDownloader
{
	public static bool RunningOnAndroid() { return false; }
	public static bool IsGoogleMarket() { return false; }
	public static string GetExpansionFilePath() { return null; }
	public static string GetMainOBBPath(string expansionFilePath) { return null; }
	public static string GetPatchOBBPath(string expansionFilePath) { return null; }
	public static void FetchOBB() { }
}
