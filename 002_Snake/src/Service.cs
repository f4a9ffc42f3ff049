/// <summary>
/// 服务模块.
/// </summary>
public abstract class Service
{

    /// <summary>
    /// Each subclass constructor sets this, and all sends and protocol registrations go through it.
    /// </summary>
    public SkyNet.Client m_client;

    public abstract void AddProtocals();

    public abstract void RegisterEvents();

    public abstract void UnRegisterEvent();
}
