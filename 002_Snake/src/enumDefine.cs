/// <summary>
/// Watch-leave reasons and watch modes, each numbered explicitly from 0.
/// </summary>
public enum LeaveWatchType
{
	Normal = 0, //正常离开
	Force, //强制离开
}

public enum WatchMode
{
	all = 0,
	free = 1,
	team = 2,
}
