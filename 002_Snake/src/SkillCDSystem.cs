/*
 * Tracks per-skill cooldown timers in a list, with one entry per skill id. AddCDForSkill starts or
 * restarts a timer. Update, called with each frame's elapsed time, counts every timer down and
 * invokes its callback with the skill id when it reaches zero. The query methods read the same
 * entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Skill CD的時間管理, 這是一簡單的封裝，用來計算技能的CD時間
/// </summary>
public class SkillCDSystem {

    private List<SKillCDData> m_cdList = new List<SKillCDData>();

	public SkillCDSystem() {
        
	}
    
	// Update is called once per frame, 每一幀都要會呼叫
	public void Update (float deltaTime) {
        
        for(int i = 0; i < m_cdList.Count; i++) {
           
            SKillCDData data = m_cdList[i];

            // Finished entries stay in the list and are skipped here, so a callback fires once per
            // started cooldown.
            if(data.m_leftTime <= 0) { // 已經結束了
              
                
           
            } else { // 還有計時在里面

                 data.m_leftTime -= deltaTime;

                if(data.m_leftTime <= 0) { // 時間結束

                    // This clamps the overshoot: 0.01 left minus a 0.016 frame becomes 0, not
                    // -0.006.
                    data.m_leftTime = 0;

                    if(null != data.skillCDEndCB) {

                        data.skillCDEndCB(data.m_skillId);
                    }
                } 
            }
        }
	}
    /// <summary>
    /// 建立CD
    /// </summary>
    /// <param name="skillId"></param>
    /// <param name="totalTime"></param>
    /// <param name="endCallBack"></param>
    public void AddCDForSkill(int skillId, float totalTime, Action<int> endCallBack){

        SKillCDData skillCD = GetSkillCDData(skillId);

        if(null != skillCD) { // 已經建立了
            
            // Re-adding an existing skill restarts it at full time and replaces its callback
            // instead of adding a second entry.
            skillCD.m_totalTime = totalTime;
            skillCD.m_leftTime = totalTime;
            skillCD.skillCDEndCB = endCallBack;

        } else {

            SKillCDData cdData = new SKillCDData();

            cdData.m_skillId = skillId;
            cdData.m_totalTime = totalTime;
            cdData.m_leftTime =  totalTime;
            cdData.skillCDEndCB = endCallBack;

            m_cdList.Add(cdData);
        }
    }

    public float GetLeftTime(int skillId) {

        SKillCDData skillCD = GetSkillCDData(skillId);

        if(null != skillCD) {

            return skillCD.m_leftTime;
        }

        return 0f;
    }

    public float GetLeftTimePercent(int skillId) {

        SKillCDData skillCD = GetSkillCDData(skillId);

        if (null != skillCD) {

            // With 1.5 left of 3, this returns 0.5. It runs from 1 at the start down to 0 when
            // finished.
            return skillCD.m_leftTime / skillCD.m_totalTime;
        }

        return 0f;
    }

    public bool isCdExist(int skillId) {

        SKillCDData skillCD = GetSkillCDData(skillId);

        // A finished cooldown still counts as existing until ClearAll, so use GetLeftTime to test
        // readiness.
        if(null == skillCD) {
            return false;
        } else {
            return true;
        }
    }

    private SKillCDData GetSkillCDData(int skillId) {
        for (int i = 0; i < m_cdList.Count; i++) {
            SKillCDData skillCD = m_cdList[i];
            if (skillCD.m_skillId == skillId) {
                return skillCD;
            }
        }

        return null;
    }
    public void ClearAll() {

        m_cdList.Clear();
    }
}
