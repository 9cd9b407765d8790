namespace GameSynth
{
    /// <summary>
    /// A job that a ProgressForm runs on its background worker.
    /// </summary>
    public abstract class Worker
    {
        /// <summary>
        /// Does the job, reporting its progress to the form.
        /// </summary>
        public abstract void Process(ProgressForm form);
    }
}
