/*
 * Exception type with only a parameterless constructor, so it carries the default message and no
 * inner exception.
 */
using System;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.DataLogging.Common
{
    public sealed class InvalidConfigurationFileException : System.Exception
    {

        public InvalidConfigurationFileException()
            : base()

        {
        }
    }
}
