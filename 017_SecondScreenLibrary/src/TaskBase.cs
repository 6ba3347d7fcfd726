/*
 * Base for a task that runs onTaskStarted once on its own background thread. Start first aborts
 * any thread still alive, then starts a fresh one, so calling Start again restarts the work; Close
 * only aborts. IsRunning is cleared before an abort and set before each start, so a subclass loop
 * can poll it.
 */
using System;
using System.Threading;

namespace SecondScreenLibrary
{
    abstract class TaskBase
    {
        protected bool IsRunning = true;
        private Thread TrdUpdater;

        public virtual void Start()
        {
            CloseThread();
            StartThread();
        }

        public virtual void Close()
        {
            CloseThread();
        }

        protected virtual void Run()
        {
            try
            {
                // Every exception, including the abort, is swallowed so the thread ends quietly.
                onTaskStarted();
            }
            catch (ThreadAbortException)
            {
            }
            catch {
            }
        }

        protected virtual void onTaskStarted()
        {
        }

        private void StartThread()
        {
            IsRunning = true;
            TrdUpdater = new Thread(Run);
            TrdUpdater.IsBackground = true;
            TrdUpdater.Start();
        }

        private void CloseThread()
        {
            IsRunning = false;
            if (TrdUpdater != null && TrdUpdater.IsAlive)
            {
                try
                {
                    TrdUpdater.Abort();
                }
                catch (Exception)
                {
                }
                finally
                {
                    TrdUpdater = null;
                }
            }
        }
    }
}
