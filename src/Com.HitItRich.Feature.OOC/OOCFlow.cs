namespace Com.HitItRich.Feature.OOC
{
	/// <summary>The out-of-credits flow: the windows offered to a player who has run out of credits.</summary>
	public class OOCFlow : MonoSingleton<OOCFlow>
	{
		public static void Show()
		{
			NGUITools.SetActive(Instance.gameObject, true);
		}
	}
}
