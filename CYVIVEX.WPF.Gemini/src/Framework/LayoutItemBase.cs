using System;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;

namespace CYVIVEX.WPF.Gemini.Framework
{
    /// <summary>
    /// Base of documents and tools. Keeps the Caliburn.Micro 3.x screen life cycle the modules override
    /// (OnActivate, OnDeactivate, OnInitialize, CanClose with a callback) on top of the asynchronous one.
    /// </summary>
    public abstract class LayoutItemBase : Screen, ILayoutItem
    {
        private readonly Guid _id = Guid.NewGuid();
        private bool _isSelected;

        public Guid Id
        {
            get { return _id; }
        }

        public string ContentId
        {
            get { return _id.ToString(); }
        }

        public virtual Uri IconSource
        {
            get { return null; }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                NotifyOfPropertyChange(() => IsSelected);
            }
        }

        /// <summary>
        /// Whether the shell opens the item again when the studio starts next time.
        /// </summary>
        public virtual bool ShouldReopenOnStart
        {
            get { return false; }
        }

        protected virtual void OnInitialize()
        {
        }

        protected virtual void OnActivate()
        {
        }

        protected virtual void OnDeactivate(bool close)
        {
        }

        /// <summary>
        /// Tells the callback whether the item may close; closing is allowed by default.
        /// </summary>
        public virtual void CanClose(Action<bool> callback)
        {
            callback(true);
        }

        protected override async Task OnInitializeAsync(CancellationToken cancellationToken)
        {
            await base.OnInitializeAsync(cancellationToken);
            OnInitialize();
        }

        protected override async Task OnActivateAsync(CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);
            OnActivate();
        }

        protected override async Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            await base.OnDeactivateAsync(close, cancellationToken);
            OnDeactivate(close);
        }

        public override Task<bool> CanCloseAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            var result = new TaskCompletionSource<bool>();
            CanClose(canClose => result.TrySetResult(canClose));
            return result.Task;
        }
    }
}
