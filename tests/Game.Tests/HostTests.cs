/*
 * Runs the game through the text host, which takes commands as strings and answers with strings
 * that the tests compare. One test calls Program.Main with standard input replaced by a quit
 * command. It passes the simulated time and the preferences path through environment variables,
 * and restores all of them in finally so later tests run at the real time.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class HostTests : GameTest
{
	[Fact]
	public void TheGameStartsInTheLobbyAndAnswersUnknownCommands()
	{
		StartGame();
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal("time 1.02", Host.Execute("wait 1"));
		string shown = Host.Execute("show");
		Assert.Contains("Carousel", shown);
		Assert.Contains("MachineDisplayRoot_Diamond", shown);
		// An unknown command gets an answer that starts with its name instead of stopping the
		// host.
		Assert.StartsWith("unknown command 'dance'", Host.Execute("dance"));
		// Quit answers bye and sets Host.Quit.
		Assert.Equal("bye", Host.Execute("quit"));
		Assert.True(Host.Quit);
	}

	[Fact]
	public void TheHostRunsTheGameAtTheSimulatedDate()
	{
		Environment.SetEnvironmentVariable("SIMULATED_UTC", "2016-03-18T12:00:00Z");
		Environment.SetEnvironmentVariable("PLAYERPREFS", PlayerPrefs.FilePath);
		TextReader input = Console.In;
		try
		{
			Console.SetIn(new StringReader("quit\n"));
			Program.Main(new string[0]);
			// The game clock must read within a minute after the simulated start.
			Assert.InRange(DateTimeCheat.UtcNow, new DateTime(2016, 3, 18, 12, 0, 0), new DateTime(2016, 3, 18, 12, 1, 0));
		}
		finally
		{
			Console.SetIn(input);
			Environment.SetEnvironmentVariable("SIMULATED_UTC", null);
			Environment.SetEnvironmentVariable("PLAYERPREFS", null);
			DateTimeCheat.Offset = TimeSpan.Zero;
		}
	}

	[Fact]
	public void CarouselItemsSortAndTiltByTheirDistanceFromTheCentre()
	{
		StartGame();
		Host.Execute("wait 1");
		MachineStateManager.Instance.CenterCarouselOnMachine("Dragon");
		// A tenth of a second lets the carousel settle on Dragon before depths and angles are
		// read.
		Host.Execute("wait 0.1");
		// Radius 2, focus 1, authored depth 10: the centre item rises to 12, one 0.5 away keeps 10, one 1 away drops to 8.
		Assert.Equal(12, At("Lobby/Carousel/Machines/MachineDisplayRoot_Dragon/Sprite").GetComponent<UIWidget>().depth);
		Assert.Equal(10, At("Lobby/Carousel/Machines/MachineDisplayRoot_Fruit/Sprite").GetComponent<UIWidget>().depth);
		Assert.Equal(8, At("Lobby/Carousel/Machines/MachineDisplayRoot_Diamond/Sprite").GetComponent<UIWidget>().depth);
		// Tilt 30 at one radius: an item 1 to the left yaws by -15 degrees.
		Assert.Equal(345f, At("Lobby/Carousel/Machines/MachineDisplayRoot_Casino/Sprite").transform.localRotation.eulerAngles.y, 2);
		Assert.Equal(0f, At("Lobby/Carousel/Machines/MachineDisplayRoot_Dragon/Sprite").transform.localRotation.eulerAngles.y, 2);
	}
}
