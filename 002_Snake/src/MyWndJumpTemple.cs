/// <summary>
/// Names a window by id and an optional tab, null when none.
/// </summary>
public class MyWndJumpTemple
{
	public int wndId;
	public int? tab1;

	public MyWndJumpTemple (int wndId, int? tab1)
	{
		this.wndId = wndId;
		this.tab1 = tab1;
	}
}
