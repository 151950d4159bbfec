using UnityEngine;

/// <summary>The game's scenes, each built from its root objects and the values its jobs need.</summary>
public static class Scenes
{
	public static bool Build(string name)
	{
		SceneBuilder scene = new SceneBuilder();
		switch (name)
		{
			case "MainMenu":
				MainMenu(scene);
				break;
			default:
				return false;
		}
		scene.Done();
		return true;
	}

	static void MainMenu(SceneBuilder scene)
	{
		scene.Add<App>(AppComponent.GAME_OBJECT_NAME);
		scene.Add<UICarousel>("Lobby/Carousel");
		for (int i = 0; i < 5; i++)
		{
			string item = "Lobby/Carousel/Machine" + i;
			scene.Add<UICarouselItemRendering>(item).transform.localPosition = new Vector3(i * 0.5f - 1f, 0f, 0f);
			scene.Add(item + "/Icon", typeof(UISprite), typeof(UICarouselItemTiltAngle)).GetComponent<UISprite>().depth = 10;
		}
	}
}
