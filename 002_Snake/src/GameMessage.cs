/// <summary>
/// Enumerations for game mode and role, plus a four-sided integer view rectangle.
/// </summary>
public enum GameMode
{
	None = -1,
	FreeMode = 0,
	TeamBattleMode,

	Max,
};

public enum GamePlayRoleType
{
	Normal = 0,	// 正常玩法
	OB,			// 观察者
	max,
};

public struct GameViewRect
{
	public int viewLeft;
	public int viewRight;
	public int viewTop;
	public int viewButtom;
};
