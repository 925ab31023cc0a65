namespace Caltalix.Ucprobe.Common.Definitions {
    /// <summary>
    /// Defines the target task type.
    /// </summary>
    public static class TargetTaskType {
        /// <summary>
        /// All possible types of tasks that could be performed by the target.
        /// </summary>
        public enum TaskType {
            /// <summary>
            /// Reading the data from target.
            /// </summary>
            Read,

            /// <summary>
            /// Writing the data to the target.
            /// </summary>
            Write,

            /// <summary>
            /// Reading the data and increase the counter.
            /// </summary>
            ReadWithCounter,

            /// <summary>
            /// Executing the function within the target.
            /// </summary>
            Write_DirectCall,

            /// <summary>
            /// Writing the data to the target and increase the counter.
            /// </summary>
            WriteWithCounters,
        }
    }
}
