using UnityEngine;
using UnityEngine.Advertisements;

public class advertiser : MonoBehaviour 
{
	/// <summary>
	/// Counts the restarts that gameController reports; every third one shows an ad.
	/// </summary>
	public int playedTimes;
	public bool timeForAdd;

	/// <summary>
	/// One instance survives scene loads, as gameResources does; duplicates in later scenes destroy
	/// themselves.
	/// </summary>
	public static advertiser keepOneForever;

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

	void Update () 
	{
		if (timeForAdd)
		{
			timeForAdd = false;
			if (playedTimes % 3 == 0)
				Advertisement.Show();
		}
	}
}
