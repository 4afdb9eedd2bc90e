/*
 * Acts as an ICommand that relays to a bindable Command. Because it is a Freezable, it can be
 * declared as a resource and bound. CanExecute and Execute forward to Command. CommandParameter
 * replaces the caller's parameter whenever it is not null.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace VideoDownloader.CustomControls.Commands
{
	public class CommandReference : Freezable, ICommand
	{
		public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(CommandReference), new PropertyMetadata(OnCommandChanged));

		public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(CommandReference), null);

		public ICommand Command
		{
			get { return (ICommand)GetValue(CommandProperty); }
			set { SetValue(CommandProperty, value); }
		}

		public object CommandParameter
		{
			get { return GetValue(CommandParameterProperty); }
			set { SetValue(CommandParameterProperty, value); }
		}




		public event EventHandler CanExecuteChanged;
		public bool CanExecute(object parameter)
		{
			if (Command == null)
			{
				return false;
			}

			// For example, a caller passing "x" with CommandParameter null forwards "x". With
			// CommandParameter set to 5, the call forwards 5 instead.
			if (CommandParameter == null)
			{
				return Command.CanExecute(parameter);
			}

			return Command.CanExecute(CommandParameter);
		}

		/// <summary>
		/// Freezable calls this when it clones or freezes the object, so it has to return a new
		/// empty instance.
		/// </summary>
		protected override Freezable CreateInstanceCore()
		{
			return new CommandReference();
		}

		public void Execute(object parameter)
		{
			if (CommandParameter == null)
			{
				Command.Execute(parameter);
			}
			else
			{
				Command.Execute(CommandParameter);
			}
		}
		/// <summary>
		/// Moves the relay from the old command to the new one, so that CanExecuteChanged of the
		/// current command reaches this object's subscribers.
		/// </summary>
		private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			CommandReference reference = d as CommandReference;

			ICommand oldCommand = e.OldValue as ICommand;
			ICommand newCommand = e.NewValue as ICommand;

			if (oldCommand != null)
			{
				oldCommand.CanExecuteChanged -= reference.OnCommandCanExecuteChanged;
			}

			if (newCommand != null)
			{
				newCommand.CanExecuteChanged += reference.OnCommandCanExecuteChanged;
			}
		}

		private void OnCommandCanExecuteChanged(object sender, EventArgs e)
		{
			CanExecuteChanged?.Invoke(this, e);
		}
	}
}
