namespace Caltalix.Ucprobe.Infrastructure.ErrorHandling
{
    /// <summary>
    /// What a command trigger task does when its conditions are met, in the order the task type
    /// combo box lists them (its index is cast to this type).
    /// </summary>
    public enum TaskType
    {
        StartExe,
        PlayAudio,
        ArmOrDisarmControl,
        TriggerControl,
        WriteValue
    }
}
