/*
 * Thin wrappers over MvvmCross's MvxCommand and MvxCommand<T>, passing the execute action and
 * optional canExecute predicate straight to the base constructors without adding behaviour.
 */
using System;
using MvvmCross.Core.ViewModels;

namespace InstallApp.CoreNew.ViewModels
{
    public class CoreCommand : MvxCommand
    {
        public CoreCommand(Action execute) : base(execute)
        {
        }

        public CoreCommand(Action execute, Func<bool> canExecute) : base(execute, canExecute)
        {
        }
    }

    public class CoreCommand<T> : MvxCommand<T>
    {
        public CoreCommand(Action<T> execute) : base(execute)
        {
        }

        public CoreCommand(Action<T> execute, Func<T, bool> canExecute) : base(execute, canExecute)
        {
        }
    }
}
