/*
 * A disposable whose only effect is setting IsDisposed to true; repeat Dispose calls change
 * nothing, and the internal constructor can create one already disposed.
 */
using System;

namespace UniRx
{
    public class BooleanDisposable : IDisposable, ICancelable
    {
        public BooleanDisposable()
        {

        }

        internal BooleanDisposable(bool isDisposed)
        {
            IsDisposed = isDisposed;
        }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            if (!IsDisposed)
            {
                IsDisposed = true;
            }
        }
    }

}
