using System.IO;
using System.Collections;
using UnityEngine;

public class ServerActionsUnlocks : MonoBehaviour
{
	private string fileName = string.Empty;
	
	void Awake()
	{
		// This static is separate from ServerActions. The first copy survives scene loads and
		// downloads once, and others destroy themselves.
		if (m_ServerActions == null) 
		{
			m_ServerActions = this;
			DontDestroyOnLoad(this);
			
			fileName = Application.persistentDataPath + "/" + Constants.WebServiceParameters.DOWNLOADED_UNLOCK_DATA;
			// The instance on which the method is called will be the instance on which the Coroutine is running
			StartCoroutine("DownloadFile");
		}
		else if (m_ServerActions != this)
		{
			Destroy (gameObject);
		}
		
	}
	
	static ServerActionsUnlocks m_ServerActions = null;
	
	// Creates a coroutine where it calls the file on the server
	IEnumerator DownloadFile()
	{
		WWW www = new WWW(Constants.WebServiceParameters.UNLOCK_DATA_URL);
		yield return www;
		
		// On a download error, the flag, the file and the path all stay unchanged.
		if (www.error == null)
		{
			Constants.WebServiceParameters.UnlockDataDownloaded = true;
			
			StreamWriter writer = File.CreateText (fileName);
			writer.Write (www.text);
			writer.Close();
			
			// The path is published only after the file is fully written.
			Constants.WebServiceParameters.UNLOCK_DATA_PATH = fileName;
		}
	}
}
