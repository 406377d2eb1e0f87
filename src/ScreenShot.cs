/// <summary>
/// A picture of the screen: the device takes it into the album (Native.CropScreenShot) and answers
/// Global.CallbackScreenShot with its path and time, which ScreenShotShow shows. Hide ends it and closes the picture.
/// </summary>
public class ScreenShot {
	// Asked for by the camera button or by the device's menu.
	public enum Type {
		ON_BTN,
		ON_MENU
	}

	private static bool isIn;

	public static void OpenUi(Type type) {
		isIn = true;
		Native.i.CropScreenShot(Native.i.ablumSavePath + ConsPath.ALBUM_IMG_NAME);
	}

	public static bool InScreenShot() {
		return isIn;
	}

	public static void Hide() {
		isIn = false;
		ScreenShotShow.Close();
	}
}
