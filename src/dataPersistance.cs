/*
 * Keeps the player's progress (selected character, best score, unlocked characters and fish
 * totals) in one object that lives across scene loads. It stores this in playerInfo.dat under
 * persistentDataPath using BinaryFormatter, and reads it back on the first Awake. Save copies the
 * fields into a PlayerData and serializes it; Load restores them or falls back to first-run
 * values.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

[System.Serializable]
public class PlayerData
{
	public int selectedPlayer;
	public float maxScore;
	public int[] obtainedPlayers;
	public int[] fishesAmount;
}

/// <summary>
/// Only PlayerData and int[] may be rebuilt from the save file; any other type name aborts loading
/// with an exception, which Load turns into the first-run values.
/// </summary>
sealed class PlayerDataBinder : SerializationBinder
{
	public override System.Type BindToType(string assemblyName, string typeName)
	{
		if (typeName == typeof(PlayerData).FullName)
			return typeof(PlayerData);
		if (typeName == typeof(int[]).FullName)
			return typeof(int[]);
		throw new SerializationException("Unexpected type in save file: " + typeName);
	}
}

public class dataPersistance : MonoBehaviour 
{
	/// <summary>
	/// Set by the first instance to wake; later copies, such as one in a reloaded scene, destroy
	/// themselves so the loaded state is kept.
	/// </summary>
	public static dataPersistance keepOneForever;
	public float maxScore;
	public int selectedPlayer;

	public int[] fishesAmount;
	public int[] obtainedPlayers;

	public void Awake () 
	{
		if (keepOneForever == null)
		{
			DontDestroyOnLoad (gameObject);
			keepOneForever = this;
			Load();
		}
		else
		{
			Destroy(gameObject);
		}

	}

	void Start () 
	{
		
	}

	public void Save() {
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create (Application.persistentDataPath + "/playerInfo.dat");
		PlayerData data = new PlayerData();
		
		data.selectedPlayer = selectedPlayer;
		// The arrays are assigned, not copied, so what gets written is their current live
		// contents.
		data.fishesAmount = fishesAmount;
		data.obtainedPlayers = obtainedPlayers;
		data.maxScore = maxScore;
		
		bf.Serialize(file, data);
		file.Close();
	}

	public void Load() {

		PlayerData data = null;
		if(File.Exists(Application.persistentDataPath + "/playerInfo.dat"))
		{
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new PlayerDataBinder();
			FileStream file = File.Open(Application.persistentDataPath + "/playerInfo.dat", FileMode.Open);
			// A damaged or foreign file is refused: the stream is closed and the first-run values
			// below are used.
			try { data = (PlayerData)bf.Deserialize(file); }
			catch (SerializationException) { }
			finally { file.Close(); }
		}
		if(data != null)
		{
			selectedPlayer = data.selectedPlayer;
			maxScore = data.maxScore;
			fishesAmount = data.fishesAmount;
			obtainedPlayers = data.obtainedPlayers;
		}
		else
		{
			// First run or unreadable file: character 0 is the only one unlocked, with seven
			// unlock slots and three fish counters at zero.
			selectedPlayer = 0;
			obtainedPlayers = new int[7];
			fishesAmount = new int[3];
			maxScore = 0;
			
			fishesAmount[0] = 0;
			fishesAmount[1] = 0;
			fishesAmount[2] = 0;
			
			obtainedPlayers[0] = 1;
			obtainedPlayers[1] = 0;
			obtainedPlayers[2] = 0;
			obtainedPlayers[3] = 0;
			obtainedPlayers[4] = 0;
			obtainedPlayers[5] = 0;
			obtainedPlayers[6] = 0;
		}
	}
}
