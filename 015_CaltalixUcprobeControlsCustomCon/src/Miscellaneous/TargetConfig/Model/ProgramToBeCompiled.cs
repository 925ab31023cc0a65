/*
 * Provides C# source text for a script program whose class _____Code has an instance Main
 * containing a //_Code_ placeholder comment. In that text, _____Program.Main creates a _____Code
 * and runs its Main, returning 0 on success. If Main throws, it reports the exception message and
 * current group names through _____OnError and returns 1. The helpers Wait, Sleep, Pause and
 * Abort, and the static _____Write and _____Read, each pass their work to static delegate fields
 * that the host must assign before the program runs. _____Read calls _____OnRead with no null
 * check, while the other helpers do nothing when their delegate is null; Wait and Sleep default to
 * 1000 ms and send an empty message when given none.
 */
using System;
using System.Collections.Generic;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TargetConfig.Model
{
    /// <summary>
    /// This class represent the program that will be compiled to 
    /// and run on the same thread as the control
    /// </summary>
    class ProgramToBeCompiled
    {
        /// <summary>
        /// This returns the program that get compiled
        /// </summary>
        public static string GetProgramCode
        {
            // The text is a verbatim string, so doubled quotes inside it become single quotes in
            // the generated source. _____CurGroup starts with one entry, "Unknown", and is static,
            // so every _____Code instance shares it.
            get
            {
                /*____________________________________________________________________________________
                // Compiler a cs code that 
                // 1)- Calls the main in the same thread 
                // 2)- Calls write and communicat with communicator
                ______________________________________________________________________________________

 
                 */

                return @"using System.Diagnostics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Threading;

class _____Code
{
    public static string[] _____CurGroup = new string[]{""Unknown""};

    public void Main()
    {
        //_Code_    
    }

    public dynamic Target = new object();

    public dynamic Comment = new object();


    void Wait(string msg, int milliseconds = 1000)
    {
        Sleep(msg, milliseconds);
    }
    void Wait(int milliseconds = 1000)
    {
        Sleep(milliseconds);
    }
    void Sleep(string msg, int milliseconds = 1000)
    {
        if(_____Program._____OnSleep != null)
            _____Program._____OnSleep(msg, milliseconds, _____CurGroup);        
    }
    void Sleep(int milliseconds = 1000)
    {
        if(_____Program._____OnSleep != null)
            _____Program._____OnSleep("""", milliseconds, _____CurGroup);        
    }

    void Pause(string msg = """")
    {
        if(_____Program._____OnPause != null)
            _____Program._____OnPause(msg, _____CurGroup);  
    }

    void Abort(string msg = """")
    {
        if(_____Program._____OnAbort != null)
            _____Program._____OnAbort(msg, _____CurGroup);
    }
}

static class _____Program
{    
    static int Main()
    {
        _____Code code = new _____Code();

        try
        {
            code.Main();
            return 0;
        }
        catch(Exception e)
        {
            if(_____OnError != null)
            {
                _____OnError(e.Message, _____Code._____CurGroup);
            }
            return 1;
        }
    }

    public static void _____Write(string symbolFullPath, object valueToWrite, IEnumerable<string> groupNames, string comment = """")
    {
        
            if(_____OnWrite != null)
                _____OnWrite(symbolFullPath, valueToWrite, groupNames, comment);
       
    }

    public static dynamic _____Read(string symbolFullPath, IEnumerable<string> groupNames)
    {
        return _____OnRead(symbolFullPath, groupNames);
    }

    //          GroupName, symbol, valueToWriete, comment
    public static Action< string, object, IEnumerable<string>, string> _____OnWrite;

    //              symbolFullPath, value read
    public static Func<string, IEnumerable<string>, dynamic> _____OnRead;

    // if there is an error
    public static Action<string , IEnumerable<string>> _____OnError;

    // parameter to display that we are sleeping
    public static Action<string, int, IEnumerable<string>> _____OnSleep;

    // parameter to display that we are sleeping
    public static Action<string, IEnumerable<string>> _____OnPause;

    // used to abort the script
    public static Action<string,  IEnumerable<string>> _____OnAbort;
}";
            }
        }

    }
}
