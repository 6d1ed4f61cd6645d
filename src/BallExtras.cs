/*
 * Keeps a list of extra objects in step with the ball: destroys them on cleanup, deactivates or
 * activates them with this component, copies its layer onto them, and forwards particle scale and
 * turn-off messages to them. Every loop skips empty or destroyed entries, and after CleanUp the
 * list is null, so the other methods do nothing.
 */
using UnityEngine;

[System.Serializable]
	public class BallExtras : MonoBehaviour
{
	public GameObject[] ExtraObjects;
	
  ////////////////////
 //// CLEANUP ///////
////////////////////
public void CleanUp()
{
	if ( ExtraObjects != null )
	{
		for ( int I=0;I<ExtraObjects.Length;I++ )
			if ( ExtraObjects[I] )
				Destroy( ExtraObjects[I] );
		// Setting the array to null makes later CleanUp, Hide, UnHide and scale calls do nothing.
		ExtraObjects = null;
	}
}
////////////////////
 //// ONDESTROY /////
////////////////////
public void OnDestroy()
{
	CleanUp();
}

	//////////////////////
   // Enable/Disable ////
  //////////////////////
public void OnDisable()
{
	// Disabling this component deactivates every extra object together with its children.
	Hide();
}

public void OnEnable()
{
	// Not hidden
	UnHide();
}

		////////////////
	   // HIDE/SHOW //
	  ////////////////
public void Hide()
{
	if ( ExtraObjects != null )
	{
		for ( int I=0;I<ExtraObjects.Length;I++ )
			if ( ExtraObjects[I] )
				ExtraObjects[I].SetActiveRecursively( false );
	}
}

public void UnHide()
{
	if ( ExtraObjects != null )
	{
		for ( int I=0;I<ExtraObjects.Length;I++ )
			if ( ExtraObjects[I] )
				ExtraObjects[I].SetActiveRecursively( true );
	}
}
// LAYER!!!
public void MatchLayer()
{
	if ( ExtraObjects != null )
	{
		for ( int I=0;I<ExtraObjects.Length;I++ )
			if ( ExtraObjects[I] )
				ExtraObjects[I].layer = gameObject.layer;
	}
}
	
	/////////////
   // SCALE ////
  /////////////
public void ScaleParticles( float scale )
{
	if ( ExtraObjects != null )
	{
		for ( int I=0;I<ExtraObjects.Length;I++ )
			if ( ExtraObjects[I] )
				ExtraObjects[I].BroadcastMessage("ScaleParticleEmitter", scale, SendMessageOptions.DontRequireReceiver );
	}
}

	////////////////////
   ////// RESTART ////
  ////////////////////
public void ResetParticles()
{
		if ( ExtraObjects != null )
		{
			for ( int I=0;I<ExtraObjects.Length;I++ )
				if ( ExtraObjects[I] )
						ExtraObjects[I].BroadcastMessage("ParticlesTurnOff", SendMessageOptions.DontRequireReceiver );
		}
}
}
