namespace CyteBex
{
    /// <summary>
    /// Layout of the log window: GeneralMaximized fills the screen, TaskBundle is a compact
    /// window for one task.
    /// </summary>
    public enum LogViewMode
    {
        GeneralMaximized,
        TaskBundle
    }
}
