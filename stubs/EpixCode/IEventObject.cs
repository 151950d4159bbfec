// Stands in for the EpixCode events library's event object interface.
using UnityEngine;

public interface IEventObject
{
	string EventName { get; }
	GameObject Target { get; }
}
