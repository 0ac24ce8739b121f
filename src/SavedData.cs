using System;

/// <summary>
/// The settings that Controller writes to and reads from sd.dat.
/// </summary>
[Serializable]
public class SavedData {

	public bool music;
	public bool sfx;
	public int adCounter;
	public bool removeAds;
	public bool hasRated;
	public int sessionCount;

}
