// Stand-in for the native loading dialog plug-in: nothing is drawn; it keeps whether the dialog is showing.
public static class LoadingDialogPlugin
{
	public static bool Showing;

	public static void hide()
	{
		Showing = false;
	}
}
