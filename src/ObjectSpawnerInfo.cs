/*
 * Serializable record linking a state ID, exposed as StateID, to the GameObject returned by
 * ObjectToSpawn.
 */
using UnityEngine;

[System.Serializable]
public class ObjectSpawnerInfo : IMetaStateLinked
{
    public int msiID;
    public GameObject m_objectToSpawn;
	
	public int StateID
	{
		get{ return msiID; }
		set{ msiID = value;	}
	}
	
	public GameObject ObjectToSpawn
	{
		get{ return m_objectToSpawn; }
	}
}
