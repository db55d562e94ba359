/*
 * Holds the prefab and sprite arrays the scenes index into, such as by selected character; the
 * first instance survives scene loads and later copies destroy themselves.
 */
using UnityEngine;

public class gameResources : MonoBehaviour 
{
	public GameObject[] characters;
	public Sprite[] characterSprites;
	public Sprite[] characterSpritesHurt;
	public Sprite[] sprites;
	public GameObject[] enemies;
	public GameObject[] fishes;
	public GameObject[] Other;

	public static gameResources keepOneForever;

	public void Awake () 
	{
		if (keepOneForever == null)
		{
			DontDestroyOnLoad (gameObject);
			keepOneForever = this;
		}
		else
		{
			Destroy(gameObject);
		}

	}
}
