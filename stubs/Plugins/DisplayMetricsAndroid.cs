// Stand-in for the Android display-metrics bridge: the device's screen, settable by the host.
public static class DisplayMetricsAndroid
{
	public static int WidthPixels = 1280;
	public static int HeightPixels = 720;
	public static float XDPI = 320;
	public static float YDPI = 320;
}
