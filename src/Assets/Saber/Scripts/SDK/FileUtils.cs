/*
 * Lazily created singleton that wraps Unity PlayerPrefs and keeps every value as a string under
 * the name the caller supplies. Reads return null, or the type's default, when the name has never
 * been written; the typed readers parse the stored string.
 */
using UnityEngine;
using Saber.Info;

public class FileUtils
{
    private string _syspath = string.Empty;
    public FileUtils()
    {
		_syspath = "Data";
    }
    private static FileUtils _instance = null;
    /// <summary>
    /// The first call creates the instance; every later call returns the same object.
    /// </summary>
    public static FileUtils getInstance()
    {
        if (_instance == null)
        {
            _instance = new FileUtils();
        }
        return _instance;
    }
	
	
	
	
	
	public string readStreamingFile(string name)
	{
		if(PlayerPrefs.HasKey(name))
	    {
			return PlayerPrefs.GetString(name);
	    }	
		return null;
	}
	
	public void WriteFile(string name, object info)
    {
       // Converts the value with ToString and always overwrites; a null info throws
       // NullReferenceException.
       WriteFile(name,info.ToString(),true);
    }
	
	public void WriteFile(string name, string info, bool overwrite = true)
    {
		    // When overwrite is false, an existing entry keeps its value.
		    if (overwrite == true || !PlayerPrefs.HasKey(name))
		    {
		    	PlayerPrefs.SetString(name,info);
		    }
    }
		
    public string ReadFile(string name)
    {
		if(PlayerPrefs.HasKey(name))
	    {
			return PlayerPrefs.GetString(name);
	    }	
	    return null;
    }

	/// <summary>
	/// Returns 0 both for a missing name and for a stored "0"; text that is not an integer makes
	/// int.Parse throw.
	/// </summary>
	public int ReadInt(string name)
	{
			if(PlayerPrefs.HasKey(name))
		    {
				return int.Parse(PlayerPrefs.GetString(name));
		    }	

		return 0;
	}
	//读取Long类型的数据
	public long ReadLong(string name)
	{
			if(PlayerPrefs.HasKey(name))
		    {
				return long.Parse(PlayerPrefs.GetString(name));
		    }	
		
		return 0;
	}
	public float ReadFloat(string name)
	{
			if(PlayerPrefs.HasKey(name))
		    {
				return float.Parse(PlayerPrefs.GetString(name));
		    }	
		
		return 0f;
	}
	
	public bool ReadBool(string name)
	{
			if(PlayerPrefs.HasKey(name))
		    {
				return bool.Parse(PlayerPrefs.GetString(name));
		    }	
		
		return false;
	}

    private void DeleteFile(string name)
    {
			if(PlayerPrefs.HasKey(name))
		    {
				PlayerPrefs.DeleteKey(name);
		    }	
    }
}
