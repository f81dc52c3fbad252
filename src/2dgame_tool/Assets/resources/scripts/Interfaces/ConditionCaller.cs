/// <summary>
/// Contract for receivers notified through activation and deactivation calls.
/// </summary>
public interface ConditionCaller
{
    void activationCall();
    void deactivationCall();
}
