using UnityEngine;
using WELDAVIK_Utilities;

/// <summary>
/// Holds player progress and keeps it in an encrypted file.
/// </summary>
public class DataManager : MonoBehaviour {
	/*
		This script manages the different places to save different types of data
	
	*/
	private PlayerData _playerData = new PlayerData(); // this is accessible by other scripts
	private string _playerFile = "player.dat";
						
	public PlayerData PlayerData { get { return _playerData; } set { _playerData = value; } } // accessor
		
	void Start () {
		
		// On first run there is no file, so defaults are created and written at once. Later starts
		// read the file.
		if(!PlayerLoad()) { PlayerCreateDefault(); PlayerSave(); } // if no player file found, create the default and save		
	}	
		
	void PlayerCreateDefault()
	{		
		WELDAVIK_Managers.Status.Display("Creating default...");
		
		_playerData.BikeVersion = 0;
		_playerData.CareerCoins = 0;
		StageResult sr;
		// There are three stages. Only the first starts OPEN; the others start LOCKED with zero
		// scores.
		sr = new StageResult(); sr.Mode = StageResult.MODE.OPEN; sr.Level = 0; sr.BestPoints = 0; sr.BestTime = 0f; sr.Achievement = false; _playerData.StageResults.Add(sr);
		sr = new StageResult(); sr.Mode = StageResult.MODE.LOCKED; sr.Level = 0; sr.BestPoints = 0; sr.BestTime = 0f; sr.Achievement = false; _playerData.StageResults.Add(sr);
		sr = new StageResult(); sr.Mode = StageResult.MODE.LOCKED; sr.Level = 0; sr.BestPoints = 0; sr.BestTime = 0f; sr.Achievement = false; _playerData.StageResults.Add(sr);
						
	}

	private bool PlayerLoad()
	{
		if(FileSerializer.Exists(_playerFile)) {		
			// Replaces the whole object, so references to the previous PlayerData no longer see
			// loaded values.
			_playerData = FileSerializer.DeSerialize<PlayerData>(_playerFile, MODE.CRYPTO);
			return true;
		} else {
			return false;
		}
	}
	
	public bool PlayerSave()
	{
		FileSerializer.Serialize(_playerFile, _playerData, MODE.CRYPTO);
		// Always returns true.
		return true;
	}

}
