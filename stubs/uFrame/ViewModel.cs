// Stands in for uFrame 1.x ViewModel, its binding owner interface and its (unused) serialization surface.
using System;
using System.Collections.Generic;

namespace uFrame.MVVM
{
    /// <summary>Something that owns bindings and disposes them when it unbinds (views and view models).</summary>
    public interface IBindable
    {
        void AddBinding(IDisposable binding);
    }

    public abstract class ViewModel : IBindable, IDisposable
    {
        private readonly List<IDisposable> bindings = new List<IDisposable>();
        internal bool InitializedByView;

        /// <summary>Creates the properties only; the commands stay unset.</summary>
        protected ViewModel()
        {
            Bind();
        }

        /// <summary>
        /// Wires the commands to the controller, then creates the properties (Bind subscribes the
        /// commands, so they must exist first); with initialize the controller's Initialize runs last.
        /// </summary>
        protected ViewModel(Controller controller, bool initialize = true)
        {
            WireCommands(controller);
            Bind();
            if (initialize && controller != null)
            {
                controller.EnsureInjected();
                controller.Initialize(this);
            }
        }

        public virtual void Bind() { }

        /// <summary>Disposes every binding this view model owns (DisposeWith, BindProperty on it).</summary>
        public virtual void Unbind()
        {
            var old = bindings.ToArray();
            bindings.Clear();
            foreach (var binding in old) binding.Dispose();
        }

        public void AddBinding(IDisposable binding) => bindings.Add(binding);

        protected virtual void WireCommands(Controller controller) { }
        public virtual void Write(ISerializerStream stream) { }
        public virtual void Read(ISerializerStream stream) { }
        protected virtual void FillProperties(List<ViewModelPropertyInfo> list) { }
        protected virtual void FillCommands(List<ViewModelCommandInfo> list) { }

        public void Dispose() => Unbind();
    }

    public interface ISerializerStream
    {
        bool DeepSerialize { get; }
        void SerializeInt(string name, int value);
        void SerializeBool(string name, bool value);
        void SerializeFloat(string name, float value);
        void SerializeString(string name, string value);
        void SerializeObject(string name, object value);
        void SerializeArray<T>(string name, IEnumerable<T> items);
        int DeserializeInt(string name);
        bool DeserializeBool(string name);
        float DeserializeFloat(string name);
        string DeserializeString(string name);
        T DeserializeObject<T>(string name);
        IEnumerable<T> DeserializeObjectArray<T>(string name);
    }

    public class ViewModelPropertyInfo
    {
        public ViewModelPropertyInfo(IObservableProperty property, bool isElementProperty, bool isCollectionProperty, bool isEnum, bool isComputed)
        {
            Property = property;
            IsElementProperty = isElementProperty;
            IsCollectionProperty = isCollectionProperty;
            IsEnum = isEnum;
            IsComputed = isComputed;
        }

        public IObservableProperty Property { get; }
        public bool IsElementProperty { get; }
        public bool IsCollectionProperty { get; }
        public bool IsEnum { get; }
        public bool IsComputed { get; }
    }

    public class ViewModelCommandInfo
    {
        public ViewModelCommandInfo(string name, ICommand command)
        {
            Name = name;
            Command = command;
        }

        public string Name { get; }
        public ICommand Command { get; }
        public Type ParameterType { get; set; }
    }
}
