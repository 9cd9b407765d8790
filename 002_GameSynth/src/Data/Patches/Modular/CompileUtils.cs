using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using Microsoft.CSharp;

namespace GameSynth.Data.Patches.Modular
{
    /// <summary>
    /// Compiles the code of the Script modules and calls into it.
    /// </summary>
    public static class CompileUtils
    {
        private static Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

        /// <summary>
        /// Compiles the code of every Script module of the patch into its own assembly. The
        /// scripts may use _PI and _SRATE (the sample rate). Returns false, after showing the
        /// compiler's errors, when one script does not compile.
        /// </summary>
        public static bool ValidateScripts(ModularPatch patch)
        {
            foreach (ModuleInstance instance in patch.ModuleInstances.Values)
            {
                Script script = instance.Module as Script;
                if (script == null)
                {
                    continue;
                }

                string eol = Environment.NewLine;
                string constants =
                    "    const float _PI = (float)Math.PI;" + eol +
                    "    const float _SRATE = " + ((float)Globals.Settings.SampleRate).ToString(CultureInfo.InvariantCulture) + "f;" + eol;
                string code = script.GetCodeHeader() + constants + (string)script.Parameters["Code"].Value + eol + script.GetCodeFooter();

                CompilerParameters parameters = new CompilerParameters();
                parameters.GenerateInMemory = true;
                parameters.GenerateExecutable = false;
                parameters.ReferencedAssemblies.Add("System.dll");

                CompilerResults results;
                using (CSharpCodeProvider provider = new CSharpCodeProvider())
                {
                    results = provider.CompileAssemblyFromSource(parameters, code);
                }

                if (results.Errors.HasErrors)
                {
                    StringBuilder text = new StringBuilder();
                    foreach (CompilerError error in results.Errors)
                    {
                        if (!error.IsWarning)
                        {
                            text.AppendLine("(" + error.Line + "," + error.Column + "): " + error.ErrorText);
                        }
                    }
                    GameSynthMessageBox.Show(text.ToString(), "Script module '" + instance.Name + "' does not compile",
                        GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                    return false;
                }

                script.Assembly = results.CompiledAssembly;
            }
            return true;
        }

        /// <summary>
        /// Calls nameSpace.className.methodName of the compiled assembly. Returns null when there
        /// is no assembly yet.
        /// </summary>
        public static object CallCompiledMethod(ref Assembly assembly, string nameSpace, string className, string methodName, BindingFlags flags, object[] args)
        {
            if (assembly == null)
            {
                return null;
            }

            string key = assembly.FullName + "|" + nameSpace + "." + className + "." + methodName;
            MethodInfo method;
            if (!s_methods.TryGetValue(key, out method))
            {
                Type type = assembly.GetType(nameSpace + "." + className);
                method = type.GetMethod(methodName, flags);
                s_methods[key] = method;
            }
            return method.Invoke(null, args);
        }
    }
}
