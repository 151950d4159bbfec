using System.Collections.Generic;
using UnityEngine;

/// <summary>A scene's table of jackpot levels, in place of the default one.</summary>
public class JackpotLevelConfig : MonoBehaviour
{
	public List<JackpotLevelInfo> jackpotLevelList = new List<JackpotLevelInfo>();
}
