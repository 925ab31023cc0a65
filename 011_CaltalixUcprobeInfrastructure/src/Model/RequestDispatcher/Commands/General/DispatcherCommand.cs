/*
 * Base of the dispatcher's command messages: it stores only the invoker's identifier, given at
 * construction and later readable or replaceable through the get and set methods.
 */
using System;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Interfaces;

namespace Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.General
{
    public class DispatcherCommand: IDispatcherCommand
    {
        private String invokerId;

		public DispatcherCommand(String invokerId)
		{
			this.invokerId = invokerId;
		}

		public String GetInvokerId()
		{
			return invokerId;
		}

		public void SetInvokerId(String value)
		{
			invokerId = value;
		}
    }
}
