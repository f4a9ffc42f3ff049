/*
 * Caches key/value strings sent by the server. Each ReceiveCommonStr message upserts its entries
 * by key, so a repeated key keeps the last value received. Lookups by enum name or by raw string
 * return that value, or null when the key was never sent.
 */
using System;
using System.Collections.Generic;
using Snake.CommonSTR;

public class CommonStrData : GameDataBase {

	public CommonStrData(){

	}

	Dictionary<string,CommonSTR> m_commonStrDict = new Dictionary<string,CommonSTR>();

	public override void RegisterEvents() {
        EventManager.Instance.RegisteEvent(EventType.ReceiveCommonStr, OnReceiveCommonStr);
	}

	public override void RemoveEvents() {
        EventManager.Instance.RemoveEventHandel(EventType.ReceiveCommonStr, OnReceiveCommonStr);
	}

	void OnReceiveCommonStr(Object obj){
		CommonSTR_STC data = (CommonSTR_STC)obj;
		var strs = data.STRS;
		for(int i=0;i<strs.Count;i++){
			var temp = strs[i];
			if(m_commonStrDict.ContainsKey(temp.key)){
				m_commonStrDict[temp.key] = strs[i];
			}else{
				m_commonStrDict.Add(temp.key,strs[i]);
			}
		}
	}

    public string GetCommonStr(CommonStrKey key)
    {
		// Uses the enum member's name as the key.
		return GetCommonStr(key.ToString());
	}

    public string GetCommonStr(string key)
    {
        if (m_commonStrDict.ContainsKey(key))
        {
            return m_commonStrDict[key].value;
        }
        else {
            return null;
        }
	}
}
