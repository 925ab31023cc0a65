namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.CommandTrigger.ViewModel
{
    /// <summary>
    /// Right-hand side of an event condition, as EventRow.CurOrLastValue2 holds it: index 0 of the
    /// combo box is the constant in Val and index 1 is the last value, which the trigger's
    /// comparison takes for every value it does not name here.
    /// </summary>
    public enum EventType
    {
        RequiredValue = 0,
        CurValue = 2
    }
}
