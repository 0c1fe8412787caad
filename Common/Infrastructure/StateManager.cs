/*
 * Keeps one on/off flag per WorkspaceAppState and announces each update. Updates are
 * copy-on-write: UpdateState builds a new dictionary under the lock and swaps it in, so a
 * dictionary already handed to readers or handlers is never modified afterwards. The event is
 * raised outside the lock on the updating thread, even when the value did not change.
 */
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;

namespace WorkSpacesClient.Common.Infrastructure
{
    public interface IStateManager
    {
        event EventHandler<StateChangedEventArgs> StateChanged;

        IReadOnlyDictionary<WorkspaceAppState, bool> WorkspaceAppStates { get; }

        void UpdateState(WorkspaceAppState state, bool value);
    }

    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(WorkspaceAppState updatingState, IReadOnlyDictionary<WorkspaceAppState, bool> currentStates)
        {
            UpdatingState = updatingState;
            CurrentStates = currentStates;
        }

        public WorkspaceAppState UpdatingState { get; }

        public IReadOnlyDictionary<WorkspaceAppState, bool> CurrentStates { get; }
    }

    public class StateManager : IStateManager
    {
        private readonly object _lock = new object();
        /// <summary>
        /// Every enum member starts present and false, so indexing any state never throws.
        /// </summary>
        private Dictionary<WorkspaceAppState, bool> _states = Enum.GetValues<WorkspaceAppState>().ToDictionary(s => s, _ => false);

        public event EventHandler<StateChangedEventArgs> StateChanged;

        public IReadOnlyDictionary<WorkspaceAppState, bool> WorkspaceAppStates => _states;

        public void UpdateState(WorkspaceAppState state, bool value)
        {
            Dictionary<WorkspaceAppState, bool> states;
            lock (_lock)
            {
                states = new Dictionary<WorkspaceAppState, bool>(_states) { [state] = value };
                _states = states;
            }
            Log.Info("Application state {0} set to {1}", state, value);
            // Handlers receive the dictionary built by this call, not whatever _states holds by
            // the time they run.
            StateChanged?.Invoke(this, new StateChangedEventArgs(state, states));
        }
    }
}
