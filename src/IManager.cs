/// <summary>
/// A manager of one of the stats that can end the game (water, a health); StatsManager tells them
/// apart by reference.
/// </summary>
public interface IManager
{
}
