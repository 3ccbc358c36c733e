// Stand-in for AndroidX FragmentManager/FragmentTransaction: a working manager. Commits run on the
// UI thread (or at once with ExecutePendingTransactions), move fragments through their
// lifecycle up to the host's state, put fragment views into the container view found by id, and
// keep a back stack that PopBackStack reverses.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;
using Android.Views;

namespace AndroidX.Fragment.App
{
    [Register("androidx/fragment/app/FragmentManager")]
    public class FragmentManager : Java.Lang.Object
    {
        public const int PopBackStackInclusive = 1;

        readonly FragmentActivity _activity;
        readonly List<Fragment> _added = new List<Fragment>();
        readonly List<FragmentTransaction> _backStack = new List<FragmentTransaction>();
        readonly List<Action> _pending = new List<Action>();
        readonly List<IOnBackStackChangedListener> _listeners = new List<IOnBackStackChangedListener>();
        bool _executing, _scheduled;
        int _nextBackStackId;

        internal FragmentManager(FragmentActivity activity) { _activity = activity; }
        internal FragmentManager(Fragment parent) { ParentFragment = parent; HostState = parent.State; }

        internal Fragment ParentFragment { get; }
        internal FragmentActivity HostActivity => _activity ?? ParentFragment?.Activity;
        internal int HostState { get; private set; }

        public FragmentFactory FragmentFactory { get; set; } = new FragmentFactory();
        public IList<Fragment> Fragments => _added.ToList();
        public int BackStackEntryCount => _backStack.Count;
        public IBackStackEntry GetBackStackEntryAt(int index) => _backStack[index];
        /// <summary>
        /// Always false in this stub, so Commit never refuses a transaction and
        /// CommitAllowingStateLoss acts just like Commit; in AndroidX this becomes true once the
        /// host has saved its state, and a plain Commit then throws IllegalStateException.
        /// </summary>
        public bool IsStateSaved => false;
        public bool IsDestroyed { get; private set; }
        public Fragment PrimaryNavigationFragment { get; internal set; }

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        public Fragment FindFragmentByTag(string tag) =>
            tag == null ? null : _added.LastOrDefault(f => f.Tag == tag) ?? _backStack.SelectMany(r => r.Fragments).LastOrDefault(f => f.Tag == tag);

        public void AddOnBackStackChangedListener(IOnBackStackChangedListener listener) => _listeners.Add(listener);

        public void PopBackStack() => Enqueue(() => PopInternal(null, -1, 0));
        public bool PopBackStackImmediate()
        {
            ExecutePendingTransactions();
            return PopInternal(null, -1, 0);
        }
        public bool PopBackStackImmediate(string name, int flags)
        {
            ExecutePendingTransactions();
            return PopInternal(name, -1, flags);
        }

        /// <summary>Runs every committed transaction and back stack pop now; true when there was any.</summary>
        public bool ExecutePendingTransactions()
        {
            // A nested call made while transactions are running just returns false here, whereas
            // AndroidX throws IllegalStateException when the manager is already executing
            // transactions.
            if (_executing) return false;
            var any = false;
            _executing = true;
            try
            {
                while (true)
                {
                    Action next;
                    lock (_pending)
                    {
                        if (_pending.Count == 0) break;
                        next = _pending[0];
                        _pending.RemoveAt(0);
                    }
                    next();
                    any = true;
                }
            }
            finally
            {
                _executing = false;
            }
            return any;
        }

        internal void Enqueue(Action action)
        {
            lock (_pending)
            {
                _pending.Add(action);
                if (_scheduled) return;
                _scheduled = true;
            }
            new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() =>
            {
                lock (_pending) _scheduled = false;
                ExecutePendingTransactions();
            });
        }

        internal int Commit(FragmentTransaction record, bool now)
        {
            var id = record.AddToBackStackRequested ? _nextBackStackId++ : -1;
            if (now)
            {
                if (record.AddToBackStackRequested) throw new Java.Lang.IllegalStateException("This transaction is already being added to the back stack");
                Execute(record, id);
            }
            else
                Enqueue(() => Execute(record, id));
            return id;
        }

        void Execute(FragmentTransaction record, int id)
        {
            record.Id = id;
            foreach (var op in record.Ops)
            {
                switch (op.Command)
                {
                    case OpCommand.Add:
                        AddFragment(op.Fragment, op.ContainerId, op.Tag);
                        break;
                    case OpCommand.Replace:
                        foreach (var old in _added.Where(f => f.Id == op.ContainerId && f != op.Fragment).ToList())
                        {
                            op.Removed.Add(old);
                            RemoveFragment(old, record.AddToBackStackRequested);
                        }
                        AddFragment(op.Fragment, op.ContainerId, op.Tag);
                        break;
                    case OpCommand.Remove:
                        RemoveFragment(op.Fragment, record.AddToBackStackRequested);
                        break;
                    case OpCommand.Hide:
                        SetHidden(op.Fragment, true);
                        break;
                    case OpCommand.Show:
                        SetHidden(op.Fragment, false);
                        break;
                    case OpCommand.Detach:
                        op.Fragment.IsDetached = true;
                        RemoveFragment(op.Fragment, true);
                        break;
                    case OpCommand.Attach:
                        op.Fragment.IsDetached = false;
                        AddFragment(op.Fragment, op.Fragment.Id, op.Fragment.Tag);
                        break;
                    case OpCommand.SetPrimaryNavigation:
                        PrimaryNavigationFragment = op.Fragment;
                        break;
                }
            }
            if (record.AddToBackStackRequested)
            {
                _backStack.Add(record);
                NotifyBackStackChanged();
            }
        }

        bool PopInternal(string name, int id, int flags)
        {
            if (_backStack.Count == 0) return false;
            int index;
            if (name == null && id < 0)
                index = _backStack.Count - 1;
            else
            {
                index = _backStack.FindLastIndex(r => (name != null && r.Name == name) || (id >= 0 && r.Id == id));
                if (index < 0) return false;
                if ((flags & PopBackStackInclusive) != 0)
                    while (index > 0 && ((name != null && _backStack[index - 1].Name == name) || (id >= 0 && _backStack[index - 1].Id == id)))
                        index--;
                else
                    index++;
            }
            if (index >= _backStack.Count) return false;
            for (int i = _backStack.Count - 1; i >= index; i--)
            {
                var record = _backStack[i];
                _backStack.RemoveAt(i);
                Reverse(record);
            }
            NotifyBackStackChanged();
            return true;
        }

        void Reverse(FragmentTransaction record)
        {
            for (int i = record.Ops.Count - 1; i >= 0; i--)
            {
                var op = record.Ops[i];
                switch (op.Command)
                {
                    case OpCommand.Add:
                        RemoveFragment(op.Fragment, false);
                        break;
                    case OpCommand.Replace:
                        RemoveFragment(op.Fragment, false);
                        foreach (var old in op.Removed)
                            AddFragment(old, old.Id, old.Tag);
                        op.Removed.Clear();
                        break;
                    case OpCommand.Remove:
                        AddFragment(op.Fragment, op.Fragment.Id, op.Fragment.Tag);
                        break;
                    case OpCommand.Hide:
                        SetHidden(op.Fragment, false);
                        break;
                    case OpCommand.Show:
                        SetHidden(op.Fragment, true);
                        break;
                    case OpCommand.Detach:
                        op.Fragment.IsDetached = false;
                        AddFragment(op.Fragment, op.Fragment.Id, op.Fragment.Tag);
                        break;
                    case OpCommand.Attach:
                        op.Fragment.IsDetached = true;
                        RemoveFragment(op.Fragment, true);
                        break;
                }
            }
        }

        void NotifyBackStackChanged()
        {
            foreach (var l in _listeners.ToArray()) l.OnBackStackChanged();
        }

        void AddFragment(Fragment fragment, int containerId, string tag)
        {
            if (fragment.Manager != null && fragment.Manager != this)
                throw new Java.Lang.IllegalStateException($"Fragment {fragment} is already attached to a FragmentManager.");
            fragment.Manager = this;
            fragment.Id = containerId;
            fragment.Tag = tag ?? fragment.Tag;
            fragment.IsRemoving = false;
            // A fragment that is already in the added list is accepted again without error here,
            // whereas AndroidX throws IllegalStateException for a fragment that is already added.
            if (!_added.Contains(fragment)) _added.Add(fragment);
            fragment.AddedToManager = true;
            MoveToState(fragment, HostState);
        }

        /// <summary>Removes a fragment; one kept for the back stack only loses its view, others are destroyed.</summary>
        void RemoveFragment(Fragment fragment, bool keep)
        {
            _added.Remove(fragment);
            fragment.AddedToManager = false;
            fragment.IsRemoving = true;
            MoveToState(fragment, keep ? Math.Min(Fragment.Created, HostState) : Fragment.Initializing);
            if (!keep)
            {
                fragment.Manager = null;
                if (PrimaryNavigationFragment == fragment) PrimaryNavigationFragment = null;
            }
        }

        void SetHidden(Fragment fragment, bool hidden)
        {
            if (fragment.IsHidden == hidden) return;
            fragment.IsHidden = hidden;
            if (fragment.View != null)
                fragment.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
            fragment.OnHiddenChanged(hidden);
        }

        /// <summary>Moves this manager (and its fragments, and their children) to the host's new state.</summary>
        internal void DispatchState(int state)
        {
            HostState = state;
            foreach (var fragment in _added.ToList())
                MoveToState(fragment, state);
            if (state == Fragment.Initializing)
            {
                foreach (var record in _backStack)
                    foreach (var f in record.Fragments.Where(f => !_added.Contains(f) && f.State > Fragment.Initializing))
                        MoveToState(f, Fragment.Initializing);
                IsDestroyed = true;
            }
        }

        void MoveToState(Fragment f, int target)
        {
            if (f.IsDetached && target > Fragment.Created) target = Fragment.Created;
            while (f.State < target)
            {
                switch (f.State)
                {
                    case Fragment.Initializing:
                        f.PerformAttach(HostActivity);
                        // The saved state is always null here because the stub keeps none;
                        // AndroidX passes the state saved for a fragment that is being recreated,
                        // and does the same for the view callbacks.
                        f.OnCreate(null);
                        f.State = Fragment.Created;
                        f.ChildManagerIfCreated?.DispatchState(Fragment.Created);
                        break;
                    case Fragment.Created:
                        CreateView(f);
                        f.State = Fragment.ViewCreated;
                        f.ChildManagerIfCreated?.DispatchState(Fragment.ViewCreated);
                        break;
                    case Fragment.ViewCreated:
                        f.OnStart();
                        f.AfterStart();
                        f.State = Fragment.Started;
                        f.ChildManagerIfCreated?.DispatchState(Fragment.Started);
                        break;
                    case Fragment.Started:
                        f.OnResume();
                        f.State = Fragment.Resumed;
                        f.ChildManagerIfCreated?.DispatchState(Fragment.Resumed);
                        break;
                }
            }
            while (f.State > target)
            {
                switch (f.State)
                {
                    case Fragment.Resumed:
                        f.ChildManagerIfCreated?.DispatchState(Fragment.Started);
                        f.OnPause();
                        f.State = Fragment.Started;
                        break;
                    case Fragment.Started:
                        f.ChildManagerIfCreated?.DispatchState(Fragment.ViewCreated);
                        f.BeforeStop();
                        f.OnStop();
                        f.State = Fragment.ViewCreated;
                        break;
                    case Fragment.ViewCreated:
                        f.ChildManagerIfCreated?.DispatchState(Fragment.Created);
                        f.BeforeDestroyView();
                        f.OnDestroyView();
                        if (f.View?.Parent is ViewGroup parent) parent.RemoveView(f.View);
                        f.ClearView();
                        f.State = Fragment.Created;
                        break;
                    case Fragment.Created:
                        f.ChildManagerIfCreated?.DispatchState(Fragment.Initializing);
                        f.OnDestroy();
                        f.OnDetach();
                        f.State = Fragment.Initializing;
                        break;
                }
            }
        }

        void CreateView(Fragment f)
        {
            ViewGroup container = null;
            if (f.Id != 0)
            {
                container = FindContainer(f.Id) as ViewGroup
                    ?? throw new Java.Lang.IllegalArgumentException($"No view found for id 0x{f.Id:x} ({Android.Views.ResourceIdRegistry.GetName(f.Id) ?? "unknown"}) for fragment {f}");
            }
            var inflater = f.PerformGetLayoutInflater();
            var view = f.OnCreateView(inflater, container, null);
            f.SetView(view);
            if (view != null)
            {
                if (container != null && view.Parent == null)
                    container.AddView(view);
                if (f.IsHidden) view.Visibility = ViewStates.Gone;
                f.OnViewCreated(view, null);
            }
            f.OnActivityCreated(null);
            f.AfterViewCreated();
            f.OnViewStateRestored(null);
        }

        View FindContainer(int id) =>
            ParentFragment != null ? ParentFragment.View?.FindViewById(id) : _activity?.FindViewById(id);

        internal enum OpCommand { Add, Replace, Remove, Hide, Show, Detach, Attach, SetPrimaryNavigation }

        internal sealed class Op
        {
            public OpCommand Command;
            public Fragment Fragment;
            public int ContainerId;
            public string Tag;
            public readonly List<Fragment> Removed = new List<Fragment>();
        }

        [Register("androidx/fragment/app/FragmentManager$OnBackStackChangedListener", DoNotGenerateAcw = true)]
        public interface IOnBackStackChangedListener
        {
            void OnBackStackChanged();
        }

        [Register("androidx/fragment/app/FragmentManager$BackStackEntry", DoNotGenerateAcw = true)]
        public interface IBackStackEntry
        {
            int Id { get; }
            string Name { get; }
        }
    }

    [Register("androidx/fragment/app/FragmentTransaction")]
    public class FragmentTransaction : Java.Lang.Object, FragmentManager.IBackStackEntry
    {
        readonly FragmentManager _manager;
        bool _committed;

        internal FragmentTransaction(FragmentManager manager) { _manager = manager; }

        internal List<FragmentManager.Op> Ops { get; } = new List<FragmentManager.Op>();
        internal bool AddToBackStackRequested { get; private set; }
        internal IEnumerable<Fragment> Fragments => Ops.Select(o => o.Fragment).Concat(Ops.SelectMany(o => o.Removed)).Where(f => f != null);
        public int Id { get; internal set; } = -1;
        public string Name { get; private set; }
        public bool IsAddToBackStackAllowed { get; private set; } = true;

        FragmentTransaction Op(FragmentManager.OpCommand command, Fragment fragment, int containerId = 0, string tag = null)
        {
            if (fragment == null && command != FragmentManager.OpCommand.SetPrimaryNavigation) throw new ArgumentNullException(nameof(fragment));
            Ops.Add(new FragmentManager.Op { Command = command, Fragment = fragment, ContainerId = containerId, Tag = tag });
            return this;
        }

        public FragmentTransaction Add(Fragment fragment, string tag) => Op(FragmentManager.OpCommand.Add, fragment, 0, tag);
        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Op(FragmentManager.OpCommand.Add, fragment, containerViewId);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Op(FragmentManager.OpCommand.Replace, fragment, containerViewId);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => Op(FragmentManager.OpCommand.Replace, fragment, containerViewId, tag);
        public FragmentTransaction Remove(Fragment fragment) => Op(FragmentManager.OpCommand.Remove, fragment);
        public FragmentTransaction Detach(Fragment fragment) => Op(FragmentManager.OpCommand.Detach, fragment);
        public FragmentTransaction Attach(Fragment fragment) => Op(FragmentManager.OpCommand.Attach, fragment);

        public FragmentTransaction AddToBackStack(string name)
        {
            if (!IsAddToBackStackAllowed) throw new Java.Lang.IllegalStateException("This FragmentTransaction is not allowed to be added to the back stack.");
            AddToBackStackRequested = true;
            Name = name;
            return this;
        }
        /// <summary>
        /// The flag is ignored in this stub, so operations always run one at a time in commit
        /// order; in AndroidX, allowing reordering lets the manager collapse redundant operations
        /// and defer lifecycle changes until the whole batch is applied.
        /// </summary>
        public FragmentTransaction SetReorderingAllowed(bool reorderingAllowed) => this;

        public int Commit() => CommitInternal(false);
        public int CommitAllowingStateLoss() => CommitInternal(false);
        public void CommitNowAllowingStateLoss() => CommitInternal(true);

        int CommitInternal(bool now)
        {
            if (_committed) throw new Java.Lang.IllegalStateException("commit already called");
            _committed = true;
            return _manager.Commit(this, now);
        }
    }
}
