/*
 * The repeating sibling of TaskWrapper: raises OnHandleTask on its own thread, then again every
 * period, until Close.
 */
using System.Threading;

namespace SecondScreenLibrary
{
    class PollingTask : TaskBase
    {
        public delegate void dlg_OnHandleTask();
        public event dlg_OnHandleTask OnHandleTask;

        private readonly int periodMilliSeconds;

        public PollingTask(int periodMilliSeconds)
        {
            this.periodMilliSeconds = periodMilliSeconds;
        }

        protected override void onTaskStarted()
        {
            while (IsRunning)
            {
                OnHandleTask?.Invoke();
                Thread.Sleep(periodMilliSeconds);
            }
        }
    }
}
