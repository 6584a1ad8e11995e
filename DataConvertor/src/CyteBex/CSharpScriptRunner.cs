/*
 * Compiles C# source in memory and wraps the resulting assembly in an AsmHelper. On failure it
 * returns false with every compiler error's text, and the assembly is left null.
 */
using System;
using System.CodeDom.Compiler;
using CSScriptLibrary;
using Microsoft.CSharp;

namespace CyteBex
{
    /// <summary>
    /// Compiles a template's C# script in memory. The script may use System, System.Core,
    /// CyteBex and this program (CustomScriptBase lives here).
    /// </summary>
    public static class CSharpScriptRunner
    {
        public static bool LoadScript(string code, out AsmHelper assembly, out string errorMessage)
        {
            // Both outs are set first, so every return path leaves them defined.
            assembly = null;
            errorMessage = "";

            var parameters = new CompilerParameters { GenerateInMemory = true };
            parameters.ReferencedAssemblies.Add("System.dll");
            parameters.ReferencedAssemblies.Add("System.Core.dll");
            // Assemblies are referenced by their file location, which ties the script to the
            // copies this process loaded.
            parameters.ReferencedAssemblies.Add(typeof(Runnable).Assembly.Location);
            parameters.ReferencedAssemblies.Add(typeof(CustomScriptBase).Assembly.Location);

            using (var provider = new CSharpCodeProvider())
            {
                CompilerResults results = provider.CompileAssemblyFromSource(parameters, code);
                foreach (CompilerError error in results.Errors)
                {
                    // Warnings are skipped, so a script that has only warnings still loads. Each
                    // error ends with a newline.
                    if (!error.IsWarning) errorMessage += error + Environment.NewLine;
                }

                if (errorMessage.Length > 0)
                {
                    return false;
                }

                assembly = new AsmHelper(results.CompiledAssembly);
            }

            return true;
        }
    }
}
