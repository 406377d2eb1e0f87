/*
 * Keeps a key-value table in one encrypted file. Init opens or creates the file, decrypts it with
 * CommonUtils.DecryptDES and parses the JSON into dataTable, falling back to an empty Hashtable.
 * The stream, reader and writer stay open, so SaveVal, SaveVals and DelVal can edit nested tables
 * along a key path and call Save, which re-encrypts and rewrites the whole file. Call Init first
 * and GC last.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;

public class FileOpt
{
    /// <summary>
    /// This is the root of the nested tables; the key-path methods cast every non-final value on a
    /// path to Hashtable.
    /// </summary>
    public Hashtable dataTable;
    
    private StreamWriter sw;
    private StreamReader sr;
    private FileStream fs;
    
    #region 构造函数
    public FileOpt()
    {
        
    }
    #endregion
    
    #region 公开的方法
    /// <summary>
    /// Uses a data folder under Native.i.rwPath, creating it if needed; for example, file "u" opens
    /// at rwPath + "data/u".
    /// </summary>
    public void Init(string fileName)
    {
        string filePath = Native.i.rwPath + "data";
        if (!System.IO.Directory.Exists(filePath))
        {
            System.IO.Directory.CreateDirectory(filePath);
        }
        filePath += "/" + fileName;

        fs = new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite);
        sr = new StreamReader(fs);
        sw = new StreamWriter(fs);
        string val = sr.ReadToEnd();
        if (!CommonUtils.IsEmpty(val))
        {
            val = CommonUtils.DecryptDES(val);
            UnityEngine.Debug.Log("[FileOpt.Load] data length : " + val.Length);
            dataTable = JSONObject.Parse(val).RecdData;
        }
        
        // Reached with null when the file was empty, so a new file starts as an empty table; this
        // check also covers a null RecdData.
        if (dataTable == null)
        {
            dataTable = new Hashtable();
        }
    }

    public void Init(string fileName, bool isAbsolute)
    {
        string filePath = null;
        if (isAbsolute)
        {
            // Walks up from Application.dataPath: "/A/B/App.app/Data" is cut at the last "/Data/"
            // to "/A/B/App.app", then its last segment is dropped to leave "/A/B". The result is
            // "/A/B/Library/Caches/" + projName + "/" + fileName. This branch creates no folder,
            // so that folder must already exist.
            string tmpPath = Application.dataPath + "/";
            int idxData = tmpPath.LastIndexOf("/Data/");
            tmpPath = tmpPath.Substring(0, idxData);

            idxData = tmpPath.LastIndexOf("/");
            tmpPath = tmpPath.Substring(0, idxData);

            tmpPath = tmpPath + "/Library/Caches/" + Constants.projName + "/";
            filePath = tmpPath + fileName;
        }
        else
        {
            filePath = Native.i.rwPath + "data";
            if (!System.IO.Directory.Exists(filePath))
            {
                System.IO.Directory.CreateDirectory(filePath);
            }
            filePath += "/" + fileName;
        }

        fs = new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite);
        sr = new StreamReader(fs);
        sw = new StreamWriter(fs);
        string val = sr.ReadToEnd();
        if (!CommonUtils.IsEmpty(val))
        {
            val = CommonUtils.DecryptDES(val);
            UnityEngine.Debug.Log("[FileOpt.Load] data length : " + val.Length);
            dataTable = JSONObject.Parse(val).RecdData;
        }

        if (dataTable == null)
        {
            dataTable = new Hashtable();
        }
    }

    public void Save()
    {
        
        string val = JSONObject.ToString(dataTable);
        UnityEngine.Debug.Log("[CacheMng.Save] data length : " + (val == null ? 0 : val.Length));
        val = CommonUtils.EncryptDES(val);
        
        // Truncating also moves the stream position back to 0, so the writer overwrites from the
        // start instead of writing after the text ReadToEnd consumed; Flush then pushes the
        // writer's buffer into the file.
        fs.SetLength(0);
        sw.Write(val);
        sw.Flush();
        
    }
    
    // 保存某列数据
    public void SaveVals(Hashtable saveTable, params object[] keys)
    {
        // Walks every key but the last, creating a Hashtable for any step that is missing or null,
        // then stores saveTable under the last key's string form. For example, (t, "u", 5) sets
        // dataTable["u"]["5"]. At least one key is required.
        Hashtable cTable = dataTable;
        string k = null;
        int len = keys.Length;
        for (int i = 0; i < len-1; ++i)
        {
            k = keys[i].ToString();
            if (!cTable.ContainsKey(k) || cTable[k] == null)
            {
                cTable[k] = new Hashtable();
            }
            cTable = (Hashtable)(cTable[k]);
        }
        
        k = keys[len - 1].ToString();
        cTable[k] = saveTable;
        
        Save();
    }
    
    public void SaveVal(object val, params object[] keys)
    {
        Hashtable cTable = dataTable;
        int len = keys.Length;
        for (int i = 0; i < len-1; ++i)
        {
            string k = keys[i].ToString();
            if (!cTable.ContainsKey(k) || cTable[k] == null)
            {
                cTable[k] = new Hashtable();
            }
            cTable = (Hashtable)(cTable[k]);
        }
        
        // Unlike SaveVals, the last key is stored as the object itself, so SaveVal(v, "a", 1) uses
        // the int 1 as the key, not "1".
        cTable[keys[len-1]] = val;
        Save();
    }

    public bool DelVal(params object[] keys)
    {
        // With caching off, this reports success without touching the table or the file; a missing
        // step on the path returns false before anything is written.
        if (!Constants.userCache)
        {
            return true;
        }
        
        Hashtable cTable = dataTable;
        int len = keys.Length;
        for (int i = 0; i < len-1; ++i)
        {
            string k = keys[i].ToString();
            if (!cTable.ContainsKey(k))
            {
                return false;
            }
            cTable = (Hashtable)(cTable[k]);
        }
        
        cTable.Remove(keys[len-1]);
        Save();
        
        return true;
    }

    public void GC()
    {
        // Only the file handles are closed and dataTable stays in memory; writing through the
        // closed streams throws, so Save must not run after this.
        if (sw != null)
        {
            sw.Close();
        }
        
        if (sr != null)
        {
            sr.Close();
        }
        
        if (fs != null)
        {
            fs.Close();
        }
    }
    #endregion
}
