namespace App.Views;

using System;
using System.Windows.Input;

/// <summary>
/// Runs an action; with no canExecute function it can always run.
/// </summary>
public sealed class RelayCommand : ICommand {
	private readonly Action execute;

	private readonly Func<bool> canExecute;

	public RelayCommand(Action execute, Func<bool> canExecute) {
		this.execute = execute;
		this.canExecute = canExecute;
	}

	public event EventHandler CanExecuteChanged {
		add { CommandManager.RequerySuggested += value; }
		remove { CommandManager.RequerySuggested -= value; }
	}

	public bool CanExecute(object parameter) => this.canExecute == null || this.canExecute();

	public void Execute(object parameter) => this.execute();
}
