/*
 * Pairs an event type with the plates that show its rewards.
 */
using UnityEngine;

public class GamePlatesManager : MonoBehaviour
{
    #region Public Variables
    public GameEvent.Type eventType;
    public GamePlate[] gamePlates;
    #endregion
}
