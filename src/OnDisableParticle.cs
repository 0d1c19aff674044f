/*
 * Declares an empty OnDisable handler, so disabling this component does nothing.
 */
using UnityEngine;

public class OnDisableParticle : MonoBehaviour {


	#region Main Methods
	void OnDisable ()
	{
		
	}
	#endregion

}
