// Stand-in for NGUI's UIScrollBar.
public class UIScrollBar : UISlider
{
	public float scrollValue
	{
		get { return value; }
		set { this.value = value; }
	}
}
