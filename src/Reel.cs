using UnityEngine;

/// <summary>
/// One reel on screen: a strip of symbols that winds up, spins until its finish time (or a stop), and lands
/// on the engine's symbols for this reel, reporting each step to the ReelsManager.
/// </summary>
public class Reel : MonoBehaviour
{
	public enum ReelState
	{
		Idle,
		WindUp,
		Spinning,
		Stopping
	}

	const float WindUpTime = 0.1f;
	const float StopTime = 0.1f;

	public int reelNumber;
	public float spinFinishTime;
	public int spinLongerRow = -1;
	ReelState state = ReelState.Idle;
	SymbolStrip strip;
	int direction = 1;
	float stateTime;
	int scrolled;

	SlotMachine Machine
	{
		get { return SlotsEngine.Instance.machine; }
	}

	/// <summary>Builds the strip: the machine's rows, with a masked symbol above and below.</summary>
	public void Init()
	{
		strip = NGUITools.AddChild(gameObject).AddComponent<SymbolStrip>();
		strip.name = "SymbolStrip";
		strip.Build(Machine.numberOfRows + 2, LevelManager.CurrentLevel.symbolHeight);
		UpdateNextSymbolStripSprites();
	}

	public SymbolStrip GetSymbolStrip()
	{
		return strip;
	}

	/// <summary>The symbol object showing the row (0 being the top row).</summary>
	public ReelSymbol GetSymbolObject(int row)
	{
		return strip.GetSymbolByIndex(row + 1);
	}

	public ReelState GetReelState()
	{
		return state;
	}

	public void SetSpinDirection(int spinDirection)
	{
		direction = spinDirection;
	}

	/// <summary>Shows the engine's symbols for this reel, as the machine's features left them, with the strip's neighbours above and below.</summary>
	public void UpdateNextSymbolStripSprites()
	{
		for (int row = -1; row <= Machine.numberOfRows; row++)
			strip.GetSymbolByIndex(row + 1).SetSprite(row >= 0 && row < Machine.numberOfRows ? Machine.GetSymbol(reelNumber, row) : Machine.GetSymbolAround(reelNumber, row));
	}

	/// <summary>Shows the symbols of the strip the reel lands on; the machine's features change them afterwards.</summary>
	void ShowLandedSymbols()
	{
		for (int row = -1; row <= Machine.numberOfRows; row++)
			strip.GetSymbolByIndex(row + 1).SetSprite(Machine.GetSymbolAround(reelNumber, row));
	}

	public void Spin()
	{
		state = ReelState.WindUp;
		stateTime = Time.time;
	}

	/// <summary>Stops the reel as soon as it spins.</summary>
	public void Stop()
	{
		spinFinishTime = System.Math.Min(spinFinishTime, Time.time);
	}

	/// <summary>A nudge: the reel moves by the steps over the duration and lands on the engine's symbols.</summary>
	public void Scroll(int steps, float duration)
	{
		scrolled = steps;
		ReelsManager.Instance.ReelChangedSpinningState(true);
		Invoke("EndScroll", duration);
	}

	void EndScroll()
	{
		UpdateNextSymbolStripSprites();
		ReelsManager.Instance.ReelChangedSpinningState(false);
	}

	void Update()
	{
		switch (state)
		{
			case ReelState.WindUp:
				if (Time.time - stateTime < WindUpTime)
					return;
				state = ReelState.Spinning;
				ReelsManager.Instance.OnReelsFinishedWindUp();
				ReelsManager.Instance.ReelChangedSpinningState(true);
				break;
			case ReelState.Spinning:
				if (Time.time < spinFinishTime)
				{
					strip.Blur(Machine.reelStrips[reelNumber], direction);
					return;
				}
				state = ReelState.Stopping;
				stateTime = Time.time;
				ReelsManager.Instance.OnReelsStopping();
				break;
			case ReelState.Stopping:
				if (Time.time - stateTime < StopTime)
					return;
				state = ReelState.Idle;
				ShowLandedSymbols();
				ReelsManager.Instance.CheckExpandingRow(reelNumber);
				ReelsManager.Instance.ReelChangedSpinningState(false);
				break;
		}
	}

	/// <summary>A point on the reel's outline: its centre moved to the side by half the reel's size.</summary>
	public Vector3 GetAnchorPoint(UIAnchor.Side side)
	{
		float w = LevelManager.CurrentLevel.gridColumnWidth / 2f, h = LevelManager.CurrentLevel.symbolHeight * Machine.numberOfRows / 2f;
		float x = side == UIAnchor.Side.Left || side == UIAnchor.Side.TopLeft || side == UIAnchor.Side.BottomLeft ? -w
			: side == UIAnchor.Side.Right || side == UIAnchor.Side.TopRight || side == UIAnchor.Side.BottomRight ? w : 0f;
		float y = side == UIAnchor.Side.Top || side == UIAnchor.Side.TopLeft || side == UIAnchor.Side.TopRight ? h
			: side == UIAnchor.Side.Bottom || side == UIAnchor.Side.BottomLeft || side == UIAnchor.Side.BottomRight ? -h : 0f;
		return transform.TransformPoint(new Vector3(x, y, 0f));
	}
}
