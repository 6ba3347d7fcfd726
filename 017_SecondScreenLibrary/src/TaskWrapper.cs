/*
 * Turns the TaskBase start hook into an OnHandleTask event, raised each time onTaskStarted runs.
 */
namespace SecondScreenLibrary
{
    class TaskWrapper : TaskBase
    {
        public delegate void dlg_OnHandleTask();
        public event dlg_OnHandleTask OnHandleTask;

        public TaskWrapper() { }

        protected override void onTaskStarted()
        {
            OnHandleTask?.Invoke();
        }
    }
}
