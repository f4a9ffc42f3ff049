/*
 * Drives the town preview snake so its look matches the equipped items. Init rebuilds head,
 * speed-up effect, foot and halo from the player's current items. While the component is enabled,
 * colour and item-selection events rebuild only the affected part. Movement state comes from
 * inherited fields: on each MoveUpdate the inherited index is compared with speedUpIndex and
 * attackIndex to switch to speed-up or to play the attack. SetSpeed is the one place that sets
 * speed, head animation and effect visibility together.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 主城内蛇类 ，外观显示和界面预览信息一致
/// </summary>
public class PreviewControl : NewplayerGuideBase
{

    /// <summary>
    /// Current halo instance, destroyed before a different halo is created.
    /// </summary>
    private GameObject m_lightProfab;
    /// <summary>
    /// Trails of the current halo, cleared by Reset.
    /// </summary>
    private TrailRenderer[] trailRenderers;

    private GameObject m_speedEffectObj;
    /// <summary>
    /// Last halo id and speed-effect prefab applied; an unchanged selection returns early without
    /// rebuilding.
    /// </summary>
    private int m_laseLightID;
    private GameObject m_lastSpeedEffectPrefab;


    private PlayerHeadController playerController;
    private CharacterHeadAnimDataEntry headAnimDataEntry;

    /// <summary>
    /// Values SetSpeed writes to speed for normal running and for speed-up.
    /// </summary>
    public float normalSpeed = 4;
    public float speedUp = 6;

    /// <summary>
    /// Value of index at which the preview switches to speed-up.
    /// </summary>
    public int speedUpIndex = 9;

    /// <summary>
    /// Value of index at which the preview plays its attack.
    /// </summary>
    public int attackIndex = 2;

    /// <summary>
    /// Handlers are added on enable and removed on disable, so a disabled preview ignores selection
    /// changes.
    /// </summary>
    public void OnEnable()
    {
        EventManager.Instance.RegisteEvent(EventType.UpdateCharacterColorEvent, this.UpdateCharacterColor);
        EventManager.Instance.RegisteEvent(EventType.UpdateCharacterItemSelectEvent, this.UpdateCharacterItemSelect);
    }
    public void OnDisable()
    {
        EventManager.Instance.RemoveEventHandel(EventType.UpdateCharacterColorEvent, this.UpdateCharacterColor);
        EventManager.Instance.RemoveEventHandel(EventType.UpdateCharacterItemSelectEvent, this.UpdateCharacterItemSelect);
    }
    /// <summary>
    /// 根据玩家身上的组件数据更新表现层
    /// </summary>
    public override void Init()
    {
        //主题currID
        ResetHead(m_playerData.GetCurrentCharacterItem(eSeviceItemType.head));
        //加速特效currentID
        ResetSpeedEffect(m_playerData.GetCurrentCharacterItem(eSeviceItemType.head));
        //脚部currentID
        ResetFoot(m_playerData.GetCurrentCharacterItem(eSeviceItemType.foot));
        //光环currentID
        ResetLight(m_playerData.GetCurrentCharacterItem(eSeviceItemType.light));
    }

    public override void MoveOver()
    {

    }

    /// <summary>
    /// CheckSpeedUp and CheckAttack act only when index equals their value exactly, so each fires
    /// at one index, not on every update after it.
    /// </summary>
    public override void MoveUpdate()
    {
        CheckSpeedUp();
        CheckAttack();
    }
    /// <summary>
    /// 更新蛇类颜色
    /// </summary>
    /// <param name="mess"></param>
    private void UpdateCharacterColor(object mess)
    {
        // -1 is ignored as a reset request; an unknown id still updates randomColorId but leaves
        // the colours unchanged.
        int id = (int)mess;
        //重置颜色，用于脚部颜色更新问题
        if (id == -1)
        {
            return;
        }
        this.randomColorId = id;
        ColorEntry entry;
        if (this.m_dicColorEntry.TryGetValue(id, out entry))
        {
            this.SetRegionColor(entry.hsvData);
        }
    }
    /// <summary>
    /// 更新蛇类的物品选择
    /// </summary>
    /// <param name="mess"></param>
    private void UpdateCharacterItemSelect(object mess)
    {

        //1、获取当前物品ID, 2、将蛇类的物品包为当前ID
        int id = (int)mess;
        ItemBaseUI ui = MyWndManager.Instance.Get<ItemBaseUI>(MyWndID.ItemBaseUI);

        // The item type comes from the item window's current category; head selections also swap
        // the speed effect, which is looked up by head id.
        switch (ui.m_itemType)
        {
            case eSeviceItemType.head:
                this.ResetHead(id);
                this.ResetSpeedEffect(id);
                break;
            case eSeviceItemType.foot:
                this.ResetFoot(id);
                break;
            case eSeviceItemType.light:
                this.ResetLight(id);
                break;
        }
    }
    /// <summary>
    /// 初始化状态确保蛇没有移动
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        // Clearing the trails stops the halo from drawing a streak when the preview is reset to
        // its start.
        if (null != trailRenderers)
        {
            for (int i = 0; i < trailRenderers.Length; i++)
            {
                if (trailRenderers[i] != null)
                {
                    trailRenderers[i].Clear();
                }
            }
        }

        // Back to normal speed and run animation, with the speed effect hidden.
        this.SetSpeed(false);
    }
    /// <summary>
    /// 设置蛇类颜色
    /// </summary>
    /// <param name="hsv"></param>
    private void SetRegionColor(HSVData hsv)
    {
        // The same HSV goes to every body region and every foot object.
        for (int i = 0; i < m_regions.Length; i++)
        {
            m_regions[i].SetHSV(hsv.hue, hsv.saturation, hsv.value);
        }
        foreach (var item in m_dicFoot)
        {
            item.Value.SetColor(hsv);
        }
    }

    /// <summary>
    /// 脚部的更新
    /// </summary>
    /// <param name="footID"></param>
    private void ResetFoot(int footID)
    {
        CharacterItemEntry entry = ConfigContainer.Instance.GetCharacterItemEntry(footID, eConfigType.characterFoot);
        // Missing config logs an error and keeps the current feet.
        if (entry == null || entry.model == null)
        {
            TraceUtil.LogError(SystemModel.UI, "can`t get foot model footID = " + footID, this);
            return;
        }
        // Same id: nothing is rebuilt.
        if (m_laseFootID == footID)
        {
            return;
        }
        this.m_laseFootID = footID;
        m_footProfab = entry.model;

        // Old foot objects are destroyed and the dictionary cleared; Reset then runs with the new
        // m_footProfab already set.
        foreach (var item in this.m_dicFoot)
        {
            GameObject.Destroy(item.Value.gameObject);
        }
        this.m_dicFoot.Clear();
        this.Reset();

    }
    /// <summary>
    /// 光环的更新
    /// </summary>
    /// <param name="lightID"></param>
    private void ResetLight(int lightID)
    {
        CharacterItemEntry entry = ConfigContainer.Instance.GetCharacterItemEntry(lightID, eConfigType.characterLight);

        // Same id with a halo present: nothing changes. Otherwise the old halo is destroyed even
        // when the new id has no model, which leaves the preview without a halo.
        if (m_lightProfab != null)
        {
            if (this.m_laseLightID == lightID)
            {
                return;
            }
            GameObject.Destroy(m_lightProfab);
        }
        if (entry == null || entry.model == null)
        {
            return;
        }
        this.m_laseLightID = lightID;
        m_lightProfab = GameObject.Instantiate(entry.model);
        m_lightProfab.transform.SetParent(m_lightRoot.transform, false);
        TraceUtil.SetLayer(m_lightProfab.transform, LayerMask.NameToLayer("Preview"));
        // Cached so Reset can clear these trails.
        trailRenderers = m_lightProfab.GetComponentsInChildren<TrailRenderer>();


    }

    private void ResetSpeedEffect(int headID)
    {
        this.playerController = this.m_headProfab.GetComponent<PlayerHeadController>();

        var readAnimData = ConfigContainer.Instance.GetScriptableObject<CharacterHeadAnimDataBase>(eConfigType.characterHeadAni).Get() as Dictionary<int, CharacterHeadAnimDataEntry>;
        // Indexed directly, so a head id missing from the animation table throws
        // KeyNotFoundException.
        headAnimDataEntry = readAnimData[headID];

        if (m_speedEffectObj != null)
        {
            // The effect is kept when the new head uses the same prefab.
            if (this.m_lastSpeedEffectPrefab == headAnimDataEntry.m_speedEffect)
            {
                return;
            }
            GameObject.Destroy(m_speedEffectObj);
        }
        this.m_lastSpeedEffectPrefab = headAnimDataEntry.m_speedEffect;
        m_speedEffectObj = GameObject.Instantiate(headAnimDataEntry.m_speedEffect);
        m_speedEffectObj.transform.SetParent(m_characterRoot.transform, false);
        TraceUtil.SetLayer(m_speedEffectObj.transform, LayerMask.NameToLayer("Preview"));
        // Starts hidden; it is turned on below if the preview is already past the speed-up
        // point.
        m_speedEffectObj.SetActive(false);


        // Example: with speedUpIndex 9, a head change at index 12 turns speed-up on at once, since
        // CheckSpeedUp only fires at index 9.
        if (index >= this.speedUpIndex)
        {
            this.SetSpeed(true);
        }
    }

    private void CheckSpeedUp()
    {
        if (index == speedUpIndex)
        {
            this.SetSpeed(true);
        }
    }

    private void CheckAttack()
    {
        if (index == this.attackIndex)
        {
            if (null == this.playerController)
            {
                this.playerController = this.m_headProfab.GetComponent<PlayerHeadController>();
            }
            // When the attack animation ends, the callback returns to speed-up or running
            // depending on index at that moment.
            this.playerController.PlayAttackAnim(s =>
            {
                this.SetSpeed(index >= this.speedUpIndex);
            });
            this.PlayAttackEffect();
        }
    }

    private void SetSpeed(bool isSpeedUp)
    {
        if (null == this.playerController)
        {
            this.playerController = this.m_headProfab.GetComponent<PlayerHeadController>();
        }
        if (isSpeedUp)
        {
            speed = speedUp;
            this.playerController.PlaySpeedUpAnim();
        }
        else
        {
            speed = normalSpeed;
            this.playerController.PlayRunAnim();
        }

        if (null != this.m_speedEffectObj)
        {
            m_speedEffectObj.SetActive(isSpeedUp);
        }
    }

    public void PlayAttackEffect()
    {
        // Spawned under the head, 0.5 below it, and moved to the Preview layer.
        GameObject effect = GameObject.Instantiate(this.headAnimDataEntry.m_attackEffect);
        effect.transform.parent = this.m_headProfab.transform;
        effect.transform.localPosition = new Vector3(0, -0.5f, 0);
        effect.transform.localRotation = Quaternion.identity;
        ExtendMethod.ChangeLayerRecursively(effect.transform, LayerMask.NameToLayer("Preview"));
    }
}
