/*
 * Marker interface for a game-services user, with no members.
 */
namespace GameServices
{
	public interface IUser {}
}
