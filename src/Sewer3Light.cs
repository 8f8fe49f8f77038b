/*
 * Shows or hides this object's renderer to mark a valve as lit.
 */
using UnityEngine;

public class Sewer3Light : MonoBehaviour
{
	void Start ()
    {
	}

	void Update ()
    {
	}

    public void SetLight(bool lit)
    {
        if(lit)
        {
            renderer.enabled = true;
        }
        else
        {
            renderer.enabled = false;
        }
    }
}
