// Stand-in for the StrangeIoC framework: commands and the binder that runs them, in sequence,
// when their signal is dispatched.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.injector.impl;
using strange.extensions.signal.impl;

namespace strange.extensions.command.api
{
    public interface ICommandBinding
    {
        /// <summary>Adds a command; several run one after another.</summary>
        ICommandBinding To<T>();
    }

    public interface ICommandBinder
    {
        /// <summary>Binds a signal type; the signal is also bound as a singleton for injection.</summary>
        ICommandBinding Bind<T>();
    }
}

namespace strange.extensions.command.impl
{
    public class Command
    {
        private bool _executing, _failed, _finished;

        /// <summary>Called once when the command ends: true on success, false on failure.</summary>
        internal Action<bool> Finished;

        public bool retain { get; private set; }

        public virtual void Execute() { }

        public virtual void Retain() { retain = true; }

        public virtual void Release()
        {
            retain = false;
            if (!_executing) Finish(true);
        }

        public virtual void Fail()
        {
            retain = false;
            _failed = true;
            if (!_executing) Finish(false);
        }

        internal void Run()
        {
            _executing = true;
            try
            {
                Execute();
            }
            finally
            {
                _executing = false;
            }
            if (_failed || !retain) Finish(!_failed);
        }

        private void Finish(bool success)
        {
            if (_finished || Finished == null) return;
            _finished = true;
            Finished(success);
        }
    }

    public class CommandBinder : ICommandBinder
    {
        private class Binding : ICommandBinding
        {
            public readonly List<Type> Commands = new List<Type>();
            public ICommandBinding To<T>() { Commands.Add(typeof(T)); return this; }
        }

        private readonly InjectionBinder _injector;
        private readonly Dictionary<Type, Binding> _bindings = new Dictionary<Type, Binding>();

        public CommandBinder(InjectionBinder injector) { _injector = injector; }

        public ICommandBinding Bind<T>()
        {
            Binding binding;
            if (_bindings.TryGetValue(typeof(T), out binding)) return binding;
            binding = _bindings[typeof(T)] = new Binding();
            if (!_injector.HasBinding(typeof(T)))
            {
                _injector.Bind<T>().ToSingleton();
            }
            var signal = (BaseSignal)_injector.GetInstance(typeof(T));
            signal.Dispatched += values => RunFrom(binding.Commands, 0, values);
            return binding;
        }

        private void RunFrom(List<Type> commands, int index, object[] values)
        {
            if (index >= commands.Count) return;
            var command = (Command)_injector.Construct(commands[index], values);
            _injector.Inject(command, values);
            command.Finished = success =>
            {
                // Each command waits for the one before it to finish, and a failure stops the
                // rest. StrangeIoC runs a binding's commands this way only after InSequence and
                // otherwise starts them all at once.
                if (success) RunFrom(commands, index + 1, values);
            };
            command.Run();
        }
    }
}
