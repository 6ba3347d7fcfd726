/*
 * Runs a subclass's onTaskStarted on a dedicated thread, with IsRunning as the shared stop flag.
 * Start closes any previous thread before spawning a new one. Close clears the flag and aborts a
 * live thread. Run catches every exception, clearing IsRunning for anything other than an abort.
 */
using System;
using System.Threading;

namespace FaceRecognitionLibrary
{
    public abstract class TaskBase
    {
        /// <summary>
        /// Starts true and is polled by subclass loops. Clearing it is the cooperative way to stop
        /// them.
        /// </summary>
        protected bool IsRunning = true;
        Thread TrdRun;

        protected abstract void onTaskStarted();

        public bool IsActive()
        {
            return IsRunning;
        }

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
                onTaskStarted();
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                IsRunning = false;
            }
        }

        private void StartThread()
        {
            IsRunning = true;
            TrdRun = new Thread(new ThreadStart(Run));
            TrdRun.Start();
        }

        private void CloseThread()
        {
            // The flag is cleared before the thread checks, so a loop that is still running sees
            // the stop even if the abort below fails.
            IsRunning = false;

            if (TrdRun == null) return;
            if (!TrdRun.IsAlive) return;

            try
            {
                TrdRun.Abort();
            }
            catch (Exception ex)
            {
            }
            finally
            {
                TrdRun = null;
            }
        }
    }
}
