/*
 * Pairs a PlayerScore with an integer index in one mutable record.
 */
using Snake.GameLogic;

public class PlayerScoreEntry
{
	public int index;
	public PlayerScore playerScore;
}
