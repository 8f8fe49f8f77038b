/*
 * Reads the first line of QuitURL.txt in the streaming assets folder, opens it as a web address
 * outside the editor, then quits the application.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;

public class GoToURLAction : Action 
{
	public const string kUrlFilePath = "QuitURL.txt";
	
	public override string    ActionName   { get { return "Go to URL"; } }
	
	protected override IEnumerator _StartAction()
	{
		GoToURL ();
		yield break;
	}
	
	public override Coroutine Skip()     { 
		GoToURL ();
		return null;
	}
	
	private void GoToURL ()
	{
		string kFilePath = Path.Combine( Paths.StreamingAssetsPath, kUrlFilePath );
		FileInfo quitURLFile = new FileInfo(kFilePath);
		if (!quitURLFile.Exists) {
			Debug.Log ("No URL file found at: " + kFilePath);
			return;
		}	
		
		try
		{
			StreamReader sr = quitURLFile.OpenText();
			string s = sr.ReadLine();
			sr.Close();
			// A null or malformed line makes the Uri constructor throw, ending in the catch below
			// without quitting.
			System.Uri uri = new System.Uri(s);
			// Any scheme containing "http" passes, so both http and https are accepted.
			if (uri.Scheme.IndexOf("http") < 0) {
				Debug.LogWarning("URL found, but is not a web address.");
				return;
			}
			
			if( Application.isEditor )
			{
				Debug.Log( "Not going to URL because you're in the editor." );
			}
			else
			{
				Debug.Log ("Going to URL: " + s);		    
				Application.OpenURL(s);
			}
		}
		catch (Exception e)
		{
			Debug.LogWarning("URL file found, but there was a problem: " + e);
			return;
		}
		
		Application.Quit();
	}
}
