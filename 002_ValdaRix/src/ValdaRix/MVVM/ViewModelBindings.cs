using System;

namespace ValdaRix.MVVM
{
    public static class ViewModelBindings
    {
        /// <summary>
        /// Binds to a property of another view model; the binding ends with the bindable or with
        /// that view model, whichever goes first.
        /// </summary>
        public static IDisposable BindProperty<T>(this IBindable bindable, ViewModel viewModel, P<T> property, Action<T> changed)
        {
            return bindable.BindProperty(property, changed).DisposeWith(viewModel);
        }
    }
}
