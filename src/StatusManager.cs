/*
 * Writes prefixed status lines to the Unity console only while the status-display preference is
 * on; every type is sent through Debug.Log.
 */
using UnityEngine;

public class StatusManager : MonoBehaviour 
{
	public enum TYPE { STATUS, MESSAGE, WARNING, ERROR };
	
	public void Display ( string message, TYPE type )
	{
		if ( !WELDAVIK_Managers.Preferences.StatusDisplay ) return;
		
		switch ( type )
		{
		case TYPE.STATUS:  Debug.Log( "STATUS: " + message ); break;
		case TYPE.MESSAGE: Debug.Log( "MESSAGE: " + message ); break;
		case TYPE.WARNING: Debug.Log( "WARNING: " + message ); break;
		case TYPE.ERROR:   Debug.Log( "ERROR: " + message ); break;
		}
	}	
	
	/// <summary>
	/// Defaults the type to STATUS.
	/// </summary>
	public void Display( string message )
	{
		if ( !WELDAVIK_Managers.Preferences.StatusDisplay ) return;
		
		Display( message, TYPE.STATUS );
	}
}
