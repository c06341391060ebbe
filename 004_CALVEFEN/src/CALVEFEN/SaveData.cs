/*
 * Serializable save records in which every subclass inherits a verification code and device
 * identifier from the base and adds one list of strings; all fields start empty rather than null.
 */
using System.Collections.Generic;
using System;

namespace CALVEFEN
{
	[Serializable]
	public class SaveDataBase
	{
		public string verificationCode			= string.Empty;
		public string deviceUniqueIdentifier	= string.Empty;
	}
	
	[Serializable]
	public class OpenPanelSaveData : SaveDataBase
	{
		public List<string> Panels 		= new List<string>();
	}
	
	[Serializable]
	public class ModeTutorialSaveData : SaveDataBase
	{		
		public List<string> Modes 		= new List<string>();
	}
	
	[Serializable]
	public class LogWebSaveData : SaveDataBase
	{		
		public List<string> Logs 		= new List<string>();
	}
	
	[Serializable]
	public class LogGlobalData : SaveDataBase
	{		
		public List<string> Logs 		= new List<string>();
	}
}
