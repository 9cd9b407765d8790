using System;

namespace GameSynth
{
    /// <summary>
    /// Progress of a job made of several tasks: the tasks done so far, the total, and the
    /// current task and file shown by the ProgressForm.
    /// </summary>
    public class ProgressUpdateEventArgs : EventArgs
    {
        public int NumTasks { get; set; }

        public int TotalTasks { get; set; }

        public string Task { get; set; }

        public string Filename { get; set; }
    }
}
