using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.CSharp;
using System.Reflection;
using System.CodeDom.Compiler;
using Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TargetConfig.Model;
using System.Linq;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TargetConfig.ViewModel
{   
    internal static class GenerateAssembly
    {
        /// <summary>
        /// Holds the names of files already taken in during one Generate call so that repeated or
        /// circular #include files are merged only once. Since it is static, two Generate calls at
        /// the same time would share it.
        /// </summary>
        private static readonly Dictionary<string, byte> includedFilesToAvoidDuplicates = new Dictionary<string, byte>();
        public static Assembly Generate(string fileContainingCode , out CompilerError error)
        {
            error = null;

            // Cleared before and after preprocessing so that no names remain from an earlier run.
            includedFilesToAvoidDuplicates.Clear();
            var code = PreprocessFile(new FileNode() { FileName = fileContainingCode } , out error );
            includedFilesToAvoidDuplicates.Clear();
            if ( error != null )
                return null;

            // The merged script is placed at the //_Code_ marker inside the host program text.
            code = ProgramToBeCompiled.GetProgramCode.Replace("//_Code_", code );

            var compiler = new CSharpCodeProvider(new Dictionary<string, string> { { "CompilerVersion", "v4.0" } });

            var parameters = new CompilerParameters(new[]{"Microsoft.CSharp.dll" , "System.dll" , "System.Data.dll" , "System.Data.DataSetExtensions.dll" , "System.Xml.Linq.dll" , "System.Xml.dll" , "mscorlib.dll" , "System.Core.dll" } , null , true)
                {
                    GenerateExecutable = true,
                    GenerateInMemory = false,
                    TreatWarningsAsErrors = false,
                    IncludeDebugInformation = true
                };

            // The source is written to prog.cs in the current directory, so compiler line numbers
            // refer to that merged file.
            File.WriteAllText("prog.cs" , code);
            CompilerResults results = compiler.CompileAssemblyFromFile(parameters, "prog.cs");

            var errors  = results.Errors.Cast<CompilerError>().Where(x => !x.IsWarning).ToList();
            if ( errors.Count == 0 )
                return results.CompiledAssembly;

            // Splitting with a count equal to the first error's line leaves everything after that
            // line joined into the last element, so only lines before the error are walked.
            string[] lines           = code.Replace("\r" , "" ).Split(new []{'\n'} , errors.FirstOrDefault().Line );
            int      lineInFile      = 0;
            string   oldFileName     = "";

            // Walks upward from the line just above the error until the nearest file banner; the
            // number of lines stepped over becomes the line number reported inside that file.
            for (int i = lines.Length - 2; i >= 0 ; i--)
            {
                lineInFile++;
                // Matches the opening banner written by PreprocessFile, where the file name sits
                // between runs of '=' with single spaces around it. The closing banner has its
                // characters replaced by '_', so it never matches here.
                var m = Regex.Match(lines[i], @"(?x) /\*  =+ [ ] (.+?) [ ] =+ \*/");
                if (m.Success)
                {
                  oldFileName = m.Groups[1].Value.Trim();
                  break;
                }
            }

            error = new CompilerError
            {
                FileName  = oldFileName,
                Line      = lineInFile,
                ErrorText = errors.First().ErrorText
            };

            return null;
        }
 
        public static System.Reflection.MethodInfo SubscribeEventsToAssembly(Assembly ass , Action<string, object, IEnumerable<string> , string > onWrite , Func<string, IEnumerable<string> , object > onRead , Action<string , int , IEnumerable<string>> onSleep ,
            Action<string, IEnumerable<string>> onPause , Action<string, IEnumerable<string>> onAbort , Action<string, IEnumerable<string>> onError )
        {
            // The compiled host program is found by a type name that contains "_____Program". The
            // six static callback fields below must exist on it, or SetValue is called on a null
            // FieldInfo.
            var type  = ass.GetTypes().Where(x => x.Name.Contains("_____Program")).ToList().FirstOrDefault();
                    
            type.GetField("_____OnWrite").SetValue(null , onWrite);
            type.GetField("_____OnRead"). SetValue(null , onRead);
            type.GetField("_____OnSleep").SetValue(null , onSleep);
            type.GetField("_____OnPause").SetValue(null , onPause);
            type.GetField("_____OnAbort").SetValue(null , onAbort);
            type.GetField("_____OnError").SetValue(null , onError);

            // Main is matched without regard to case, and both public and non-public static
            // methods are included.
            return type.GetMethods(BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Public).Where(x => x.Name.ToLower() == "main" ).FirstOrDefault();
        }

        /// <summary>
        /// This method walks from root to the given file path and preprocesses any ocurance of symbol path i.e $Target.CPU.Energy = 123; use only if file is in Root.Target group
        /// </summary>
        /// <remarks>
        /// this recursive method maintains some context , it iteratively keeps processing all #include file declarations and stacks them to preprocess seperately. Stacking is neccesary
        /// since we need to check for occurances of multiple includes with same name i.e a.h include b.h include b.h and we should only process it once. Since buit-in preprocessor regular expressions
        /// are context free we need to add some context ( includedFilesToAvoidDuplicates ) while iteratively processing files in a FIFO fashion 
        /// if file was not already included it adds it to the list else it ignores it. In the begining of this the temporarry dictionary is cleared 
        /// </remarks>
        private static string PreprocessFile(FileNode fileFullPath, out CompilerError error)
        {
            error = null;
            //0. Avoid duplicates (circular references)
            //-------------------------------------------------------------------------------------
            if (includedFilesToAvoidDuplicates.ContainsKey(fileFullPath.FileName))
                return string.Empty;

            includedFilesToAvoidDuplicates[fileFullPath.FileName] = 0;
            //-------------------------------------------------------------------------------------

            //1. Preprocess all $Target symbols 
            //-------------------------------------------------------------------------------------

            const string regexPatern = @"(?x)
                (?<=(\r|\n|^)[ \t]*)      # look behind for a new line followed by 0 or more spaces or tabs
                \$                        # find word Target\.
                (?<SymPath> [^=\r\n]+ )   # select all that is not = or new line
                \s* = \s*                 # select =
                (?<Val>.+?
                  (?=;[ \t]*(\r|\n|$|(?<Comment>/[/\*].+)))
                )";

            //this is done since any occurnce of $ is fatal , but we don't want to mess with them inside quotes or comments 
            const string group1 = @"(?xi)
                (?>
                      (?<Q> ""      )    # quote
                    | (?<C> //     )    # comment
                    | (?<N> [^""\$] )    # nothing
                    | (?<D> \$     )    # dollar sign
                )
                (?(Q) .+? (\r|\n|$|"") ) # if a quote is match continue selecting until you find next quote
                (?(C) .+? (\r|\n|$)   ) # if a comment // or /* is match continue selecting until end of line
                (?(N) (?=(?!))        )
                (?(D)                   # if dollar sign is matched then:
                  (

                    (?(B)(?<-B>)){15}  # make sure group has a count of 0

                    (?<V> [a-z|_]     ) # variable must start with letter of under score
                    (?>
                            (?<B>   \[                                 )  # match [
                       |    (?<W>   [^\s\)\(+\-@\#$%\^&\*=`~,\\\|\[\];] )  # or anything that is not a space, +, @ etc..
                    )*
                    (?(B)                                         # if you match a bracket then:
                        (
                           (?>
                                    [^\[\]]
                                 |    \[ (?<numberP>)                # balance match until opening ( = closing )
                                 |    \] (?<-numberP>)
                            )*
                            \]
                            (?(numberP)(?!))
                            \.? 
                        )
                    )  # basically if you match a bracket keep selecting until you find even number of closing ]
                  )
                  +   # repeat this as many times as you can
                )
                ";

            string regexPaternGetContentInsideBrakets = @"(?x)
                \[
                   (?>
                       [^\[\]]
                     |    \[ (?<numberP>)                # balance match until opening ( = closing )
                     |    \] (?<-numberP>)
                   )*
                \]
                (?(numberP)(?!))";

            // A missing root or included file stops the whole run. The error carries that file's
            // name and no line number.
            if (!File.Exists(fileFullPath.FileName))
            {
                error = new CompilerError { FileName = fileFullPath.FileName, ErrorText = "Could not locate file " + fileFullPath.FileName };
                return string.Empty;
            }
           
            var fileText = string.Empty;
            try { fileText = GetFileText(fileFullPath.FileName); }
            catch 
            {
                error = new CompilerError { ErrorText = "Could not read text from " + fileFullPath.FileName, FileName = fileFullPath.FileName };
                return string.Empty;
            } 
            
            //parent definition
            fileText   = "_____CurGroup=" + IEnumerableToString(GetAllParents(fileFullPath)) + ";\r\n" + fileText;

            //mark a cool comment with file name at start and end of file
            int halfRightNum = (150 - fileFullPath.FileName.Length ) / 2 + 16;
            //in case path is too long
            if (halfRightNum < 5)
              halfRightNum   = (250 - fileFullPath.FileName.Length ) / 2 + 16;  

            char[] temp      = new char[halfRightNum];
            for (int i       = 0; i < temp.Length ; i++) temp[i] = '=';

            string separator = new string(temp);
 
            // The opening banner is the marker that Generate looks for when it maps an error back
            // to its file.
            fileText         = "/*" + separator + " " + fileFullPath.FileName.Trim() + " " + separator + "*/\r\n" + fileText + "\r\n" + 
                "/* " + Regex.Replace(separator + fileFullPath.FileName + separator, "." , "_" )  + "*/\r\n";

            //replace sym path patern with new patern
            fileText = Regex.Replace(fileText, regexPatern,  m =>
            {
                var symPath  = m.Groups["SymPath"].Value;
                var value    = m.Groups["Val"].Value;
                var comments = m.Groups["Comment"].Value.Trim();
                var replacements = new List<string>();

                symPath      = Regex.Replace(symPath, regexPaternGetContentInsideBrakets, x =>
                {
					var replacementNum = replacements.Count;
                    var matchStr       = x.Value.Substring(1, x.Value.Length - 2);
                    replacements.Add(matchStr);
                    return "[{" + replacementNum + "}]";
                });

                // The path is put in quotes so that the call receives the symbol path as a string
                // literal.
                symPath = "\"" + symPath.Trim() + "\"";

				//this allows to use [] in symbol paths ie $Target.A1[1].Val
                foreach (string replacement in replacements)
                  symPath = symPath +"," + replacement;

                return string.Format("_____Program._____Write( string.Format({0}) , {1}, {2} , \"{3}\" )", symPath, value, 
                    IEnumerableToString(GetAllParents(fileFullPath)) , comments.Replace("\\", "\\\\").Replace("\"", "\\\""));
            });

            //2. Preprocess all reads
            bool breakFromLoop;
            // The read pattern is run again until a pass finds no '$' outside quotes and comments,
            // since a match can consume text that holds another symbol read.
            do
            {
                breakFromLoop = true;
                fileText = Regex.Replace(fileText, group1, m =>
                {
                    // Quoted text, comments and plain characters go back unchanged; only a '$'
                    // symbol read is turned into a call.
                    if (!string.IsNullOrEmpty(m.Groups["Q"].Value) || !string.IsNullOrEmpty(m.Groups["C"].Value) || !string.IsNullOrEmpty(m.Groups["N"].Value))
                        return m.Value;

                    breakFromLoop = false;
                    var expression = m.Value;
                    var replacements  = new List<string>();

                    // Every balanced [...] index is pulled out and replaced by a numbered
                    // placeholder. For example, "$A[i+1].B[2]" becomes the format string
                    // "A[{0}].B[{1}]" with arguments i+1 and 2.
                    expression = Regex.Replace(expression, regexPaternGetContentInsideBrakets, x =>
                    {
                        int replacementNum = replacements.Count;
					    string matchStr    = x.Value.Substring(1, x.Value.Length - 2);;

                        replacements.Add(matchStr);
                        return "[{" + replacementNum + "}]";
                    });

                    expression = "\""   + expression.Trim() + "\"";

                    //this allows to use [] in symbol paths ie $Target.Run.Val1[1].Val3
                    foreach (string replacement in replacements)
                        expression = expression + "," + replacement;
                    
                    return string.Format("_____Program._____Read( string.Format({0}), {1} )", expression, IEnumerableToString(GetAllParents(fileFullPath)));
                });
            } while (!breakFromLoop);

            //3.Preprocess Include statements
            //-------------------------------------------------------------------------------------

            const string group2 = @"(?i)(?<=(\r|\n|^)[ \t]*)#include(?<File>.+?)(?=//|/\*|\r|\n|$)";

            var filesToInclude = new List<string>();
            fileText = Regex.Replace(fileText, group2, m =>
            {
              var file = m.Groups["File"].Value.Trim().Trim('\"');
              filesToInclude.Add( file );
              // The directive is commented out rather than deleted, which keeps the line count of
              // this file the same for error mapping.
              return "// " + m.Value;
            });
                
            string directory   = Path.GetDirectoryName( fileFullPath.FileName );
            var    newContent  = string.Empty;

            //3a. Iterate through files to include and concatinate
            foreach (var file in filesToInclude)
            {
                // Include paths are resolved against the directory of the file that includes them.
                var n = PathCombine(directory, file );
                if (!File.Exists(n))
                {
                    error = new CompilerError { FileName = n, ErrorText = "Could not include file " + n };
                    return string.Empty;
                }

                // Child is overwritten on each include. Only the Parent link matters, because
                // GetAllParents walks upward through it.
                fileFullPath.Child = new FileNode { FileName = n, Parent = fileFullPath };
                // Included files are processed depth-first. The first error stops the run, and
                // that error is passed back up unchanged.
                newContent += PreprocessFile(fileFullPath.Child, out error) + "\r\n";
                if (error != null)
                  return string.Empty;
            }

            //add included symbols at beggining of file , since variables should be declared before they get instanciated
            fileText = newContent + fileText;
            //-------------------------------------------------------------------------------------


            return fileText;
        }

        private static string GetFileText(string filePath)
        {
            var result = "";
            try
            {
                result = File.ReadAllText(filePath);
                //use a test byte character since some times ReadAllText reads any binary file just fine
                if (Regex.Match(result, @"\0").Success)
                  throw new Exception("Cannot parse binary file");
            }
            catch
            {
                // Any failure, including the binary check just above, is reported with this single
                // message.
                throw new Exception("Unable to read contents of file " + filePath + "\r\n\r\n Make sure it is not being used by another process");
            }

            return result;
        }

        private static string IEnumerableToString(IEnumerable<string> enumeration)
        {
            var strBuilder = new System.Text.StringBuilder();
            foreach (var str in enumeration)
            {
                strBuilder.Append("\"");
                strBuilder.Append(str.Trim());
                strBuilder.Append("\"");
                strBuilder.Append(",");
            }
            // Builds a C# string array literal, for example new string[]{"a","b"}. With no items
            // it gives new string[]{}.
            return  "new string[]{" + strBuilder.ToString().Trim(',') + "}";
        }

        /// <summary>
        /// this method combines two patches , also it makes some effort to remove stuff ontop/folder
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        private static string PathCombine(string left, string right)
        {
            var temp = Path.Combine(left, right);

            //sometime the Path.Combine produces results like c:\folder\sub\..\home.c, it would be better make it presentable
            //by pushing \.. and its sister left side folder away
            for (string temp1 = Regex.Replace( temp , @"[^\\]+\\\.\.[\\/]" , "")  ; temp1 != temp ; temp = temp1, temp1 = Regex.Replace( temp , @"[^\\]+\\\.\.[\\/]" , "") );
            
            return temp;
        }

        // this method goes through parents of the node until it reaches null parent ( and ofcourse returns all parents )
        private static IEnumerable<string> GetAllParents(FileNode curNode)
        {
            
            while ( curNode != null )
            {
                var ret    = curNode.FileName;
                curNode    = curNode.Parent;
                // Backslashes are doubled because the name is put inside a regular C# string
                // literal in the generated code.
                yield return ret.Replace("\\", "\\\\");//escape \
            }
        }
    }
}
