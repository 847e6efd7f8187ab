/*
 * Initializes the Soomla Highway service at Start, but only outside the editor.
 */
using UnityEngine;

public class HighwayInitializer : MonoBehaviour
{
	protected void Start ()
    {
	    if(!Application.isEditor)
            Soomla.Highway.SoomlaHighway.Initialize();
	}
}
