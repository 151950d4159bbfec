using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>Tests that play a machine in its scene: the game started, a listener on the spin's notifications, the first spin played out.</summary>
public abstract class MachineTest : SalesTest
{
	protected class Listener : MonoBehaviour
	{
		public List<string> heard = new List<string>();

		void OnReelsInitialized() { heard.Add("OnReelsInitialized"); }
		void OnPlayerWin() { heard.Add("OnPlayerWin"); }
		void OnSpinStarted() { heard.Add("OnSpinStarted"); }
		void OnSpinEnded() { heard.Add("OnSpinEnded"); }
		void OnHideSpinControls() { heard.Add("OnHideSpinControls"); }
		void OnShowSpinControls() { heard.Add("OnShowSpinControls"); }
		void OnDisplayUIElement() { heard.Add("OnDisplayUIElement"); }
		void OnWinningLineColorChange() { heard.Add("OnWinningLineColorChange"); }
	}

	protected Listener listener;

	public override void Dispose()
	{
		typeof(LevelManager).GetField("currentLevel", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		GameControlUI.bettingTipShownThisSession = false;
		Game.tournamentMode = false;
		base.Dispose();
	}

	protected static SlotMachine Machine
	{
		get { return SlotsEngine.Instance.machine; }
	}

	/// <summary>Starts the game at the player's level, listens, loads the machine's scene and plays out its first (automatic) spin; beforeFirstSpin runs just before it.</summary>
	protected void Play(string level, int playerLevel, Action beforeFirstSpin = null)
	{
		StartGame();
		App.Player.level = playerLevel;
		listener = new GameObject("listener").AddComponent<Listener>();
		UnityEngine.Object.DontDestroyOnLoad(listener);
		foreach (string name in new[] { "OnReelsInitialized", "OnPlayerWin", "OnSpinStarted", "OnSpinEnded", "OnHideSpinControls", "OnShowSpinControls", "OnDisplayUIElement", "OnWinningLineColorChange" })
			NotificationCenter.DefaultCenter.AddObserver(listener, name);
		Host.Execute("load Game_" + level);
		if (beforeFirstSpin != null)
			beforeFirstSpin();
		Engine.Frame();
		SpinOut();
	}

	protected int Heard(string name)
	{
		return listener.heard.Count(h => h == name);
	}

	/// <summary>Runs frames until the spin under way has ended.</summary>
	protected void SpinOut()
	{
		int ended = Heard("OnSpinEnded");
		for (int i = 0; i < 2000 && (ReelsManager.Instance.GetSpinState() != ReelsManager.SpinState.Idle || Heard("OnSpinEnded") == ended); i++)
			Engine.Frame();
		Engine.Run(0.2f);
	}

	/// <summary>Runs frames until the free spins and respins waiting have played out by themselves.</summary>
	protected static void PlayOutTheChain()
	{
		for (int i = 0; i < 20000 && (Machine.NextToken() != SlotMachine.SpinType.NORMAL || ReelsManager.Instance.GetSpinState() != ReelsManager.SpinState.Idle); i++)
			Engine.Frame();
		Engine.Run(1f);
	}

	/// <summary>The pay of the line, counted here from the symbols showing and the machine's pays.</summary>
	protected static decimal Pays(int line)
	{
		string first = null;
		int count = 0, wilds = 0;
		for (int reel = 0; reel < Machine.numberOfReels; reel++)
		{
			string symbol = Machine.GetSymbol(reel, Machine.paylines[line][reel]);
			if (symbol == SlotMachine.SYMBOL_WILD && first == null)
				wilds++;
			else if (first == null && Machine.pays.ContainsKey(symbol) && symbol != SlotMachine.SYMBOL_WILD)
				first = symbol;
			else if (symbol != first && symbol != SlotMachine.SYMBOL_WILD)
				break;
			count++;
		}
		decimal pay = first != null && count >= 3 ? Machine.pays[first][count - 3] : 0;
		decimal wildPay = wilds >= 3 ? Machine.pays[SlotMachine.SYMBOL_WILD][wilds - 3] : 0;
		return Math.Max(pay, wildPay);
	}
}
