/*
 * Stores string key-value pairs as JSON lines in files under the persistent data path, with the
 * list of file paths kept in PlayerPrefs. On start the files are read into two maps: one holds
 * every file's lines, the other maps each key to its value, file and line number. Every set
 * updates the key's line or appends a new one, then rewrites that whole file, and a new file is
 * started once all known files hold 10000 lines. Typed getters parse the stored string, and an
 * instance is created on first use if none exists in the scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class DataManager : MonoBehaviour
{
	/// <summary>
	/// Created lazily; shared by the instance getter and every file write.
	/// </summary>
	static System.Object _lockObj;
	static System.Object lockObj
	{
		get
		{
			if ( _lockObj == null ) _lockObj = new System.Object();
			return _lockObj;
		}
	}
	
	private static DataManager _instance;
	public static DataManager instance
	{
		get
		{
			// Double-checked: the outer test skips the lock once the instance is set, and the
			// inner test stops two callers from both creating an object.
			if ( _instance == null )//if condition for speed purpose only
			{
				lock ( lockObj )// thread safety
				{
					if ( _instance == null )
					{
						GameObject go = new GameObject("DataManager");
						_instance = go.AddComponent<DataManager>();
						if(Application.isPlaying)
							DontDestroyOnLoad( _instance );
						
						_instance.Init();
					}
				}
			}
			return _instance;
		}
		set
		{ 
			_instance = value; 
		}
	}
	
	/// <summary>
	/// Key to value, file path and line index.
	/// </summary>
	private Dictionary<string, KeyValueWithDetails> keyValueDict;
	/// <summary>
	/// File path to its lines in file order; a line's index here is the lineNo kept for its key.
	/// </summary>
	private Dictionary<string, List<string>> keyStringsForFileDict;
	
	void Awake()
	{
		if ( _instance == null )
		{
			_instance = this;
			DontDestroyOnLoad( _instance );
			Init();
		}
		else if( _instance != this )
		{
			Destroy( gameObject );
		}
	}
	
    private static string folderPath;
	
    void Init()
    {
	    folderPath = Application.persistentDataPath;

        keyStringsForFileDict = new Dictionary<string, List<string>>();
        keyValueDict = new Dictionary<string, KeyValueWithDetails>();

        string filePathsString = PlayerPrefs.GetString(filePathKey, string.Empty);
        FilePaths pathsInPlayerPref = JsonUtility.FromJson<FilePaths>(filePathsString);

        // With no stored list the store starts empty, and the first set creates a file.
        List<string> filePathsList = pathsInPlayerPref == null ? new List<string>() : pathsInPlayerPref.filePtahs;
        // Sorted as strings, so files load in name order, and this order decides which file wins
        // when a key appears in two.
        filePathsList.Sort();

        foreach (string filePath in filePathsList)
        {
            // A path whose file is gone is dropped from memory but stays in PlayerPrefs until the
            // list is saved again.
            if (!File.Exists(filePath))
                continue;
            string[] allLinesInFile = File.ReadAllLines(filePath);
            if (!keyStringsForFileDict.ContainsKey(filePath))
            {
                keyStringsForFileDict.Add(filePath, new List<string>(allLinesInFile));
            }
        }

        foreach (var filePath in keyStringsForFileDict.Keys)
        {
            var keyValueArray = keyStringsForFileDict[filePath];
            for (int i = 0; i < keyValueArray.Count; i++)
            {
				KeyValue keyValue = JsonUtility.FromJson<KeyValue>(keyValueArray[i]);
                // A line that is not valid JSON is skipped; it stays in the list, so the line numbers
                // of the later lines still match their file.
                if(keyValue == null)
				{
					continue;
				}
				
                // The first occurrence wins; a later duplicate line stays in its file but is never
                // read.
                if (!keyValueDict.ContainsKey(keyValue.key))
                {
                    keyValueDict.Add(keyValue.key, new KeyValueWithDetails(i, filePath, keyValue));
                }
            }
        }
    }

    void Update()
    {
    }

    public static void SetInt(string key, int value)
    {
        // Numbers are stored in their string form.
        instance.AddKeyValue(new KeyValue(key, value + string.Empty));
    }

    public static int GetInt(string key, int defValue = 0)
    {
        var dict = instance.keyValueDict;
        if (dict.ContainsKey(key))
        {
            int retValue = 0;
            // A stored value that does not parse gives 0, not defValue; defValue applies only to
            // absent keys. Example: "abc" reads as 0.
            Int32.TryParse(dict[key].value, out retValue);
            return retValue;
        }
        return defValue;
    }

    public static void SetString(string key, string value)
    {
        instance.AddKeyValue(new KeyValue(key, value));
    }

    /// <summary>
    /// The line is removed and its file rewritten. The line numbers after the removed line are
    /// shifted down to stay aligned.
    /// </summary>
    public static void DeleteKey(string key)
    {
        var dict = instance.keyValueDict;
        if (!dict.ContainsKey(key))
            return;
        // The key's lineNo is the index to remove from its file's line list.
        KeyValueWithDetails keyValue = dict[key];
        dict.Remove(key);
        var list = instance.keyStringsForFileDict[keyValue.filePath];
        list.RemoveAt(keyValue.lineNo);
        for (int i = keyValue.lineNo; i < list.Count; i++)
        {
            var lineKeyValue = JsonUtility.FromJson<KeyValue>(list[i]);
            if (lineKeyValue != null)
                dict[lineKeyValue.key].lineNo--;
        }
        lock ( lockObj )
        {
        File.WriteAllLines(keyValue.filePath, list.ToArray());
        }
    }

    public static string GetString(string key, string defValue = "")
    {
        var dict = instance.keyValueDict;
        if (dict.ContainsKey(key))
        {
            return dict[key].value;
        }
        return defValue;
    }

    public static void SetFloat(string key, float value)
    {
        instance.AddKeyValue(new KeyValue(key, value + string.Empty));
    }

    public static bool HasKey(string key)
    {
        return instance.keyValueDict.ContainsKey(key);
    }

    public static float GetFloat(string key, float defValue)
    {
        var dict = instance.keyValueDict;
        if (dict.ContainsKey(key))
        {
            float retValue = 0.0f;
            // As in GetInt, an unparsable value gives 0.
            Single.TryParse(dict[key].value, out retValue);
            return retValue;
        }
        return defValue;
    }

    public static void DeleteAll()
    {
        // Deletes every file in the folder, not only the store's own, then Init reloads. The
        // PlayerPrefs path list is left in place, but its files are gone, so the store starts
        // empty.
        var allPaths = new List<string>(Directory.GetFiles(Application.persistentDataPath));
        for (int i = 0; i < allPaths.Count; i++)
        {
            File.Delete(allPaths[i]);
        }
        instance.Init();
    }

    /// <summary>
    /// Line cap per file; new keys go to the first file that still has room.
    /// </summary>
    private const int maxLinePerFile = 10000;

    private const string filePathKey = "file_path";

    void AddKeyValue(KeyValue keyValue)
    {
        if (keyValue == null || keyValueDict == null)
            return;
        // For an existing key, both the cached value and its line are updated, then the file is
        // rewritten.
        if (keyValueDict.ContainsKey(keyValue.key))
        {
            KeyValueWithDetails keyValueDet = keyValueDict[keyValue.key];
            keyValueDet.value = keyValue.value;
            if (keyStringsForFileDict.ContainsKey(keyValueDet.filePath))
            {
                keyStringsForFileDict[keyValueDet.filePath][keyValueDet.lineNo] = JsonUtility.ToJson(keyValue);
                lock ( lockObj )
                {
                File.WriteAllLines(keyValueDet.filePath, keyStringsForFileDict[keyValueDet.filePath].ToArray());
                }
            }
            else
            {
                // Reached when a key points at a file that is not loaded; the two maps are
                // expected to stay in step.
                throw new Exception();
            }
        }
        else
        {
            var filePaths = new List<string>(keyStringsForFileDict.Keys);
            // Files are tried in the map's key order. The first with fewer than 10000 lines gets
            // the new line, whose index is the old line count.
            foreach (var filePath in filePaths)
            {
                var list = keyStringsForFileDict[filePath];
                if (list.Count < maxLinePerFile)
                {
                    KeyValueWithDetails keyValueDet = new KeyValueWithDetails(list.Count, filePath, keyValue);
                    keyValueDict.Add(keyValue.key, keyValueDet);
                    keyStringsForFileDict[filePath].Add(JsonUtility.ToJson(keyValue));
                    lock ( lockObj )
                    {
                    File.WriteAllLines(filePath, keyStringsForFileDict[filePath].ToArray());
                    }
                    return;
                }
            }
            //create new file
            string newFilePath = folderPath + Path.DirectorySeparatorChar + "data_" + keyStringsForFileDict.Count + "_file.json";
            if (!File.Exists(newFilePath))
            {
				lock ( lockObj )
				{
                File.Create(newFilePath, 1024).Dispose();
				}
            }
            keyStringsForFileDict.Add(newFilePath, new List<string>());
            // The path list is saved before the line is written, so the new file is found on the
            // next start.
            PlayerPrefs.SetString(filePathKey, JsonUtility.ToJson(new FilePaths(new List<string>(keyStringsForFileDict.Keys))));
            PlayerPrefs.Save();
            // begin write;
            KeyValueWithDetails keyValueDet1 = new KeyValueWithDetails(0, newFilePath, keyValue);
            keyValueDict.Add(keyValue.key, keyValueDet1);
            keyStringsForFileDict[newFilePath].Add(JsonUtility.ToJson(keyValue));
			lock ( lockObj )
			{
            File.WriteAllLines(newFilePath, keyStringsForFileDict[newFilePath].ToArray());
			}
        }
    }

    /// <summary>
    /// Adds the location of a key's line; AddKeyValue updates its value in place.
    /// </summary>
    public class KeyValueWithDetails : KeyValue
    {
        /// <summary>
        /// Left writable because DeleteKey shifts it down.
        /// </summary>
        public int lineNo;
        public readonly string filePath;

        public KeyValueWithDetails(int lineNo, string filePath, string key, string value)
            : base(key, value)
        {
            this.lineNo = lineNo;
            this.filePath = filePath;
        }

        public KeyValueWithDetails(int lineNo, string filePath, KeyValue keyValue)
            : base(keyValue.key, keyValue.value)
        {
            this.lineNo = lineNo;
            this.filePath = filePath;
        }
    }

    /// <summary>
    /// One line of a data file, serialized with JsonUtility.
    /// </summary>
    public class KeyValue
    {
        public string key;
        public string value;

        public KeyValue(string key, string value)
        {
            this.key = key;
            this.value = value;
        }
    }

    /// <summary>
    /// PlayerPrefs payload that lists the data files.
    /// </summary>
    public class FilePaths
    {
        public List<string> filePtahs;

        public FilePaths(List<string> filePtahs)
        {
            this.filePtahs = filePtahs;
        }
    }
}
