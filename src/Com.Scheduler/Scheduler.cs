// The game's scheduler namespace, which some scripts import; none of its types is used.
namespace Com.Scheduler
{
}
