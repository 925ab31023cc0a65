/*
 * Compiles target configuration scripts with GenerateAssembly.Generate, found by reflection in the
 * assembly that holds CustomInt. Each test instance makes its own temp folder, moves the process's
 * current directory into it, and in Dispose moves back and deletes the folder. Compile writes the
 * script to script.cfg and returns the compiled assembly together with the CompilerError that
 * Generate hands back through its out parameter.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Reflection;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.BitControl.Model;
using Xunit;

namespace Caltalix.Ucprobe.Tests.Controls
{
    /// <summary>
    /// The target configuration control's script: a C# file with $Target lines, merged with its
    /// includes and compiled into the program that the control runs.
    /// </summary>
    public class TargetConfigScriptTests : IDisposable
    {
        /// <summary>
        /// Each instance gets its own folder, named by a GUID written as 32 hex digits without
        /// hyphens.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        readonly string previousDirectory = Environment.CurrentDirectory;

        public TargetConfigScriptTests()
        {
            // Generate writes prog.cs into the current directory.
            Directory.CreateDirectory(folder);
            // The current directory belongs to the whole process, so Dispose puts the previous one
            // back.
            Environment.CurrentDirectory = folder;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = previousDirectory;
            // An IOException during the delete is ignored, so a file that is still open does not
            // turn a finished test into a failure.
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }

        private Assembly Compile(string script, out CompilerError error)
        {
            var file = Path.Combine(folder, "script.cfg");
            File.WriteAllText(file, script);
            // GetType and GetMethod return null when a name does not match, so a renamed type or
            // method fails here with a NullReferenceException.
            var generate = typeof(CustomInt).Assembly
                .GetType("Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TargetConfig.ViewModel.GenerateAssembly")
                .GetMethod("Generate");
            // Invoke copies out parameters back into the argument array, so after the call
            // arguments[1] holds the error Generate produced.
            var arguments = new object[] { file, null };
            var assembly = (Assembly)generate.Invoke(null, arguments);
            error = (CompilerError)arguments[1];
            return assembly;
        }

        [Fact]
        public void AScriptWithOnlyAWarningCompiles()
        {
            CompilerError error;
            // An unused local raises only a warning. The test requires that no error comes back
            // and that an assembly is still made.
            var assembly = Compile("int unused = 1;\r\n", out error);

            Assert.Null(error);
            Assert.NotNull(assembly);
        }

        [Fact]
        public void AQuoteInTheCommentOfAWriteCompiles()
        {
            CompilerError error;
            // A $Target write whose trailing comment holds escaped quotes must still be merged and
            // compiled without error.
            var assembly = Compile("$Target.Mode = 2; // set \"fast\"\r\n", out error);

            Assert.Null(error);
            Assert.NotNull(assembly);
        }
    }
}
