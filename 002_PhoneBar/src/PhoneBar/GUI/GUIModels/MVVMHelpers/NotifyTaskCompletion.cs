/*
 * Exposes a task's outcome for binding: Result reads default until the task succeeds, and a
 * continuation raises its change when the task ends, even if faulted or cancelled.
 */
using System.Threading.Tasks;

namespace PhoneBar.GUI.GUIModels.MVVMHelpers
{
    public class NotifyTaskCompletion<TResult> : BaseViewModel
    {
        private readonly Task<TResult> _task;

        public TResult Result
        {
            get { return _task.Status == TaskStatus.RanToCompletion ? _task.Result : default(TResult); }
        }

        public NotifyTaskCompletion(Task<TResult> task)
        {
            _task = task;
            _task.ContinueWith(t => RaisePropertyChanged("Result"));
        }
    }
}
