using System.Collections;
using UnityEngine;

/// <summary>
/// Replaces the spawned object whenever the MetaState changes; a state with no ObjectToSpawn only
/// removes the previous one.
/// </summary>
public class ObjectSpawner : MonoBehaviour, IMetaStateControlled
{
    private GameObject m_currentGO = null;
    // Counts the changes, so a spawn still waiting for an earlier state is dropped.
    private int m_spawnID = 0;

    //Metastate Information, array with each slot corresponding to the controller's index
    public ObjectSpawnerInfo[] m_stateInfo = new ObjectSpawnerInfo[0];

    protected MetaState m_controller = null;

    public MetaState Controller
    {
        get
        {
            if ((Application.isEditor == false || Application.isPlaying == true) && m_controller)
                return m_controller;

            //Try to find it up our chain
            m_controller = MetaState.FindController(this.transform);
            return m_controller;
        }

        set
        {
            m_controller = value;
        }
    }

    /// <summary>
    /// Metastate Callback
    /// </summary>
    public void OnMetaStateChange()
    {
        if (Controller == null)
        {
            Debug.LogWarning(name + " cannot handle callback without MetaState component");
            return;
        }

        if (Controller.State >= m_stateInfo.Length)
        {
            Debug.LogWarning(name + " lacks info for state " + Controller.State + ", is it synced?");
            return;
        }


        if (m_currentGO != null)
        {
            StartCoroutine(_WaitToDestroy(m_currentGO));
        }

        ObjectSpawnerInfo osi = CurrentStateInfo();
        ++m_spawnID;

        if (osi.ObjectToSpawn != null)
        {
            StartCoroutine(_WaitToInstantiate(osi.ObjectToSpawn, m_spawnID));
        }
    }

    /// <summary>
    /// Any value Unity does not treat specially, such as 1, waits a single frame.
    /// </summary>
    IEnumerator _WaitToDestroy(GameObject go)
    {
        //Wait a frame then destroy it
        yield return 1;
        Destroy(go);
    }

    /// <summary>
    /// Spawning waits until ItemPresentation is no longer running, and m_currentGO changes only
    /// once the object is created; a later change drops it.
    /// </summary>
    IEnumerator _WaitToInstantiate(GameObject objectToSpawn, int id)
    {
        // Checked at the frame's end: a GetItemAction sets its state before it presents the item.
        yield return new WaitForEndOfFrame();
        while (ItemPresentation.IsRunning())
        {
            yield return null;
        }

        if (id != m_spawnID)
        {
            yield break;
        }

        // Uses the prefab's own position and rotation, with no parent.
        m_currentGO = (GameObject)Instantiate(objectToSpawn);
    }

    public void SyncToMetaState()
    {
        if (Controller != null)
        {
            Controller.StandardSync(this, ref m_stateInfo);
        }
    }

    public ObjectSpawnerInfo CurrentStateInfo()
    {
        return m_stateInfo[Controller.State];
    }

}
