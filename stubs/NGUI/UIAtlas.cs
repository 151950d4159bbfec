// Stand-in for NGUI's UIAtlas.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public string name;
	}

	public List<string> spriteNames = new List<string>();
	UIAtlas mReplacement;

	public UIAtlas replacement
	{
		get { return mReplacement; }
		set { mReplacement = value == this ? null : value; }
	}

	public Sprite GetSprite(string name)
	{
		if (mReplacement != null)
			return mReplacement.GetSprite(name);
		return spriteNames.Contains(name) ? new Sprite { name = name } : null;
	}

	public BetterList<string> GetListOfSprites()
	{
		if (mReplacement != null)
			return mReplacement.GetListOfSprites();
		BetterList<string> list = new BetterList<string>();
		foreach (string n in spriteNames)
			list.Add(n);
		return list;
	}

	public BetterList<string> GetListOfSprites(string match)
	{
		if (mReplacement != null)
			return mReplacement.GetListOfSprites(match);
		if (string.IsNullOrEmpty(match))
			return GetListOfSprites();
		BetterList<string> list = new BetterList<string>();
		if (spriteNames.Contains(match))
		{
			list.Add(match);
			return list;
		}
		// One substring test for the whole text; NGUI splits the match at spaces and needs every
		// word.
		foreach (string n in spriteNames)
			if (n != null && n.IndexOf(match, System.StringComparison.OrdinalIgnoreCase) >= 0)
				list.Add(n);
		return list;
	}

	public void MarkAsDirty()
	{
		foreach (UISprite s in (UISprite[])FindObjectsOfType(typeof(UISprite)))
			if (s.atlas == this)
				s.atlas = this;
	}
}
