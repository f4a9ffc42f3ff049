/*
 * Passes each CommonSTR_STC message from the server to the event bus as a ReceiveCommonStr event;
 * no local events are handled.
 */
using SkyNet;
using Snake.CommonSTR;

public class CommonStrService : Service
{
    public CommonStrService(Client client)
    {
        m_client = client;
    }

    public override void AddProtocals()
    {
        m_client.addProtocol<CommonSTR_STC>(OnReceiveCommonSTR);
    }

    public override void RegisterEvents()
    {

    }

    public override void UnRegisterEvent()
    {

    }

    private void OnReceiveCommonSTR(CommonSTR_STC message)
    {
        EventManager.Instance.TriggerEvent(EventType.ReceiveCommonStr, message);
    }
}
