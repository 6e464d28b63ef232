using Core;

/// <summary>
/// Per-client helper for single commands: sends a command through the owning client and queries
/// the state the device reports with its identity.
/// </summary>
public class DeviceInfo
{
    private readonly DeviceClient owner;

    public DeviceInfo(DeviceClient owner)
    {
        this.owner = owner;
    }

    public void Send(string command, int attempts) => owner.ExchangeByName(command, attempts);

    public string Query(int attempts)
    {
        owner.GetSession().ReadName(attempts);
        return owner.GetSession().GetState();
    }
}
