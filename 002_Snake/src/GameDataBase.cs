/*
 * Base for data modules that keep their state in a local JSON file. Write serializes a table to
 * mSavePath. Read loads that file, parses it into a table and passes it to ReadLocalData,
 * returning false when the file read gives null. Subclasses set mSavePath before either call.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public abstract class GameDataBase {
    public string mSavePath = string.Empty;

    public virtual void Init() { }
    public virtual void ReadLocalData(Hashtable table) { }
    public virtual void WriteLocalData() { }
    public virtual void RegisterEvents() { }
    public virtual void RemoveEvents() { }
    public void Write(Hashtable table)
    {
        string vContent = JsonMapper.ToJson(table);
        TraceUtil.WriteGameFile(mSavePath, vContent);
    }

    public bool Read()
    {
        string vContent = TraceUtil.ReadGameFile(mSavePath);
        if (vContent == null)
        {
            return false;
        }
        Hashtable table = JsonMapper.ToObject<Hashtable>(vContent);
        ReadLocalData(table);
        return true;
    }

    public virtual void Clear()
    {

    }
}
