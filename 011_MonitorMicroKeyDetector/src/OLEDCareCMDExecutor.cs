/*
 * Runs OLED care commands on a dedicated foreground thread and hands each event to OnSetOLEDCMD
 * subscribers. EventChanged stores the newest event under a lock and, while the executor is
 * started, wakes the worker through an AutoResetEvent. The worker then takes and clears the stored
 * event and raises the callback while holding the cross-process OLED care mutex. Start and Stop
 * control whether events wake the worker, and ChangeSessionState makes a disconnected session skip
 * work. Init must run first, because it creates the worker.
 */
using MonitorControlLibrary;
using MonitorMicroKeyDetector.Helper;
using MonitorMicroKeyDetector.OLEDCare;
using OLEDCareLibrary;
using System;
using System.Threading;

namespace MonitorMicroKeyDetector
{
    public class OLEDCareCMDExecutor
    {
        Thread cmdThread;
        bool isRunning = false;
        /// <summary>
        /// Holds only the latest pending event, so a newer call overwrites one not yet consumed and
        /// a burst of events collapses to its last event.
        /// </summary>
        OLEDCMDInfo curOLEDCMDInfo;
        /// <summary>
        /// Defaults to Idle, so events are stored but do not wake the worker until Start is called.
        /// </summary>
        State CurState;
        SessionState CurrentSessionState;

        object LockObj = new object();
        AutoResetEvent trdResetEvent = new AutoResetEvent(false);
        private object SessionLock = new object();

        enum State
        {
            Idle,
            Normal,
        }

        enum SessionState
        {
            Connect,
            Disconnect,
        }

        public event dlg_SetOLEDCMD OnSetOLEDCMD;

        public delegate void dlg_SetOLEDCMD(int index, OLEDEventMessage result);

        public OLEDCareCMDExecutor()
        {
            
        }

        void ChangeState(State state)
        {
            if (state == CurState)
                return;
            CurState = state;
        }

        /// <summary>
        /// Stopping first ensures that only one worker thread exists before a new one starts.
        /// </summary>
        public void Init()
        {
            StopThread();
            StartThread();
        }


        public void Dispose()
        {
            try
            {
                // 设置退出标志，确保线程知道要退出
                isRunning = false;

                // 释放相关资源
                if (trdResetEvent != null)
                {
                    trdResetEvent.Dispose();
                }

                StopThread();
            }
            catch (Exception ex)
            {
            }
        }


        public void StartThread()
        {
            isRunning = true;
            cmdThread = new Thread(new ThreadStart(Run));
            // As a foreground thread, it keeps the process alive until Run returns or the thread
            // is aborted.
            cmdThread.IsBackground = false;
            cmdThread.Start();
        }

        public void StopThread()
        {
            isRunning = false;

            if (cmdThread != null && cmdThread.IsAlive)
            {
                try
                {
                    // Abort raises ThreadAbortException inside Run, whose finally block then
                    // releases the OLED care mutex.
                    cmdThread.Abort();
                }
                catch
                {
                }
                finally
                {
                    cmdThread = null;
                }
            }
        }

        /// <summary>
        /// An event already stored does not wake the worker here; the first wake comes from the
        /// next EventChanged.
        /// </summary>
        public void Start()
        {
            ChangeState(State.Normal);
        }

        public void Stop()
        {
            ChangeState(State.Idle);
        }

        public void EventChanged(int index, OLEDEventMessage eventType)
        {
            this.OnEventChanged(index, eventType);
        }

        private void OnEventChanged(int index, OLEDEventMessage eventType)
        {
            lock (LockObj)
            { 
             
                curOLEDCMDInfo = new OLEDCMDInfo(index, eventType);
               
                if (CurState == State.Normal)
                    NotifyEventChanged();
            }
        }

        OLEDCMDInfo GetAndClearEventInfo()
        {
            lock (LockObj)
            {
                OLEDCMDInfo res = curOLEDCMDInfo;
                curOLEDCMDInfo = null;
                return res;
            }
        }

        void NotifyEventChanged()
        {
            try
            {
                trdResetEvent.Set();
            }
            catch (ObjectDisposedException ode)
            {
                // 忽略已释放对象异常
            }
            catch
            {
            }
        }

        bool IsPaused() => CurState == State.Idle;

        public void ChangeSessionState(bool isConnect)
        {
            lock(SessionLock)
            {
                if (isConnect)
                    CurrentSessionState = SessionState.Connect;
                else
                    CurrentSessionState = SessionState.Disconnect;
            }
        }
        void Run()
        {
            try
            {
                while (isRunning)
                {
                    // Several Set calls made before WaitOne produce only one wake, which fits
                    // keeping only the latest event.
                    trdResetEvent.WaitOne();
                    {
                        try
                        {
                            // A paused or disconnected wake leaves the stored event in place, so
                            // it is delivered on a later wake.
                            if (IsPaused())
                                continue;

                            if(CurrentSessionState == SessionState.Disconnect)
                                continue;

                            {
                                try
                                {

                                    // Blocks until no other process holds the mutex. The event is
                                    // taken only after that, so the newest one is delivered.
                                    OLEDCareMutex.Acquire();
                                    OLEDCMDInfo info = GetAndClearEventInfo();
                                    // info can be null when a wake finds the event already
                                    // consumed. Subscriber exceptions are swallowed by the catch
                                    // below.
                                    if (OnSetOLEDCMD != null && info != null)
                                        OnSetOLEDCMD(info.index, info.msg);
                                }
                                catch
                                {
                                }
                                finally
                                {
                                    OLEDCareMutex.Release();
                                }

                            }

                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.Message);
                        }


                    }
                }

               
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                OLEDCareMutex.Release();
            }
        }

    }
}
