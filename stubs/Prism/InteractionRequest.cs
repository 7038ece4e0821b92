// Stand-in for Prism's InteractionRequest (Prism.Interactivity.InteractionRequest), which no registry
// serves here: a view model asks its view to show a dialog and gets the answer in a callback.
using System;

namespace Prism.Interactivity.InteractionRequest
{
    public class InteractionRequestedEventArgs : EventArgs
    {
        public InteractionRequestedEventArgs(object context, Action callback)
        {
            Context = context;
            Callback = callback;
        }

        /// <summary>
        /// The notification that the dialog shows and fills in.
        /// </summary>
        public object Context { get; }

        /// <summary>
        /// Called by the view once the dialog is closed.
        /// </summary>
        public Action Callback { get; }
    }

    public class InteractionRequest<T> where T : class
    {
        /// <summary>
        /// Handled by the view, which shows the dialog and then calls the callback.
        /// </summary>
        public event EventHandler<InteractionRequestedEventArgs> Raised;

        public void Raise(T context, Action<T> callback)
        {
            Raised?.Invoke(this, new InteractionRequestedEventArgs(context, () => callback?.Invoke(context)));
        }
    }
}
