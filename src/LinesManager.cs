using UnityEngine;

/// <summary>The paylines on screen: one per line of the machine, each in its colour; the flashing win's line shows.</summary>
public class LinesManager : MonoSingleton<LinesManager>
{
	static readonly Color[] colors = { Color.red, Color.yellow, Color.green, Color.cyan, Color.blue, Color.magenta, new Color(1f, 0.5f, 0f), Color.white };

	public Transform linesRoot;

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnWinningLineColorChange");
	}

	public void Init()
	{
		foreach (Transform old in linesRoot)
			NGUITools.Destroy(old.gameObject);
		for (int line = 0; line < SlotsEngine.Instance.machine.numberOfLines; line++)
		{
			UISprite sprite = NGUITools.AddChild(linesRoot.gameObject).AddComponent<UISprite>();
			sprite.name = "line" + line;
			sprite.color = GetLineColor(line);
			NGUITools.SetActive(sprite.gameObject, false);
		}
	}

	public Color GetLineColor(int line)
	{
		return line < 0 ? Color.white : colors[line % colors.Length];
	}

	/// <summary>The line of the win being shown, or -1.</summary>
	public int GetCurrentFlashingLine()
	{
		ReelWinProperties win = ReelWinCycler.Instance.GetCurrentFlashingWin;
		return win == null ? -1 : win.lineNumber;
	}

	void OnWinningLineColorChange()
	{
		int flashing = GetCurrentFlashingLine();
		for (int line = 0; line < linesRoot.childCount; line++)
			NGUITools.SetActive(linesRoot.GetChild(line).gameObject, line == flashing);
	}
}
