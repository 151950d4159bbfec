// The game's tournament data access namespace, which the tournament scripts import; none of its types is used.
namespace TournamentsDataAccess
{
}
