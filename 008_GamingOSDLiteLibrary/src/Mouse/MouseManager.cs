/*
 * Wraps the static mouse-setting calls for the host and runs one background thread that raises
 * OnUpdateMouseInfo every half second while syncing is on. The thread starts in the constructor
 * and blocks on an auto-reset event while stopped. Start clears the stop flag and sets the event
 * to release the thread. Stop only sets the flag, so the loop parks again on its next pass. Close
 * ends the loop and tears down the event and the thread.
 */
using System;
using System.Threading;
using GamingOSDLiteLibrary.Mouse.APIs;

namespace GamingOSDLiteLibrary.Mouse
{
    public class MouseManager
    {
        Thread MouseTrd;
        /// <summary>
        /// Auto-reset, so each Set releases one wait. A Start made while the loop is already
        /// running leaves the event signalled, so a later Stop still lets one more tick through.
        /// </summary>
        AutoResetEvent MouseAutoResetEvent;
        private object LockObj;

        public event EventHandler OnUpdateMouseInfo;

        private bool isRunning = true;
        /// <summary>
        /// Starts true so the thread created in Init parks on the event until Start is called.
        /// </summary>
        private bool isStop = true;

        public MouseManager()
        {
            Init();
        }

        void Init()
        {
            MouseAutoResetEvent = new AutoResetEvent(false);
            LockObj = new object();
            MouseTrd = new Thread(Run);
            MouseTrd.IsBackground = true;
            MouseTrd.Start();
        }

        /// <summary>
        /// 设置鼠标移动速度
        /// </summary>
        /// <param name="speed"></param>
        public void SetMoveSpeed(uint speed)
        {
            MouseUnit.SetMouseMoveSpeed(speed);
        }

        /// <summary>
        /// 设置双击的间隔时间
        /// </summary>
        /// <param name="time"></param>
        public void SetDoubleClickTime(uint time)
        {
            MouseUnit.SetMouseDoubleClickTime(time);
        }

        /// <summary>
        /// 设置滚轮滚动数值
        /// </summary>
        public void SetWheelScrollingNumber(uint value)
        {
            MouseUnit.SetMouseWheelScrollingNumber(value);
        }

        /// <summary>
        /// 获取当前的速度
        /// </summary>
        public int GetMoveSpeed()
        {
            return MouseUnit.GetMouseMoveSpeed();
        }

        /// <summary>
        /// 获取双击时间
        /// </summary>
        /// <returns></returns>
        public int GetDoubleClickTime()
        {
            return MouseUnit.GetMouseDoubleClickTime();
        }

        /// <summary>
        /// 获取滚轮滚动数值
        /// </summary>
        /// <returns></returns>
        public int GetWheelScrollingNumber()
        {
            return MouseUnit.GetMouseWheelSpeed();
        }

        /// <summary>
        /// 开始同步鼠标信息
        /// </summary>
        public void Start()
        {
            isStop = false;
            MouseAutoResetEvent.Set();
        }

        /// <summary>
        /// 停止同步鼠标信息
        /// </summary>
        public void Stop()
        {
            isStop = true;
        }

        public void Close()
        {
            // Clearing the flag does not wake a thread parked in WaitOne, so the thread is also
            // aborted below.
            isRunning = false;

            try
            {
                MouseAutoResetEvent.Dispose();
            }
            catch { }

            if (MouseTrd != null && MouseTrd.IsAlive)
            {
                try
                {
                    MouseTrd.Abort();
                }
                catch { }
                finally
                {
                    MouseTrd = null;
                }
            }
        }

        void Run()
        {
            while (isRunning)
            {
                //阻塞线程
                if (isStop)
                {
                    MouseAutoResetEvent.WaitOne();
                }

                // The stop flag is checked only once per pass, so a Stop that arrives during this
                // sleep still lets the pass raise the event.
                Thread.Sleep(500);

                if (OnUpdateMouseInfo != null)
                {
                    // Raised on the worker thread with a null sender and null args, so handlers
                    // that touch UI must marshal to the UI thread themselves.
                    OnUpdateMouseInfo(null, null);
                }
            }
        }
    }
}
