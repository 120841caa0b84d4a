/*
 * Turns a parsed script into a runnable state over a shared GlobalRuntimeContext. PrepareScript
 * checks that every dependency is already present, seeds the global declarations that are still
 * missing and builds the script-level variables into a new ScriptRuntimeContext. ExecuteFunction
 * must then be given that context, because functions are looked up by name and invoked against it.
 * ScriptTypes maps the script's type keywords to .NET types and converts values among the numeric
 * types when they are stored or returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RALNOFEN.Scripting
{
    /// <summary>
    /// A parsed script: its functions, its script-level variables, the runtime values it declares
    /// ("global TYPE name = value;") and those it reads from earlier stages ("extern TYPE name;").
    /// </summary>
    public class Script
    {
        /// <summary>
        /// Keyed by function name; GetFunction and Invoke both throw ScriptRuntimeException for a
        /// name not found here instead of returning null.
        /// </summary>
        private readonly Dictionary<string, ScriptFunction> functions;
        private readonly List<ScriptVariableDeclaration> localDeclarations;
        private readonly List<ScriptVariableDeclaration> globalDeclarations;
        private readonly List<KeyInfo> dependencies;

        /// <summary>
        /// Stores the given collections as references, so later changes to them by the caller show
        /// through this Script.
        /// </summary>
        internal Script(
            Dictionary<string, ScriptFunction> functions,
            List<ScriptVariableDeclaration> localDeclarations,
            List<ScriptVariableDeclaration> globalDeclarations,
            List<KeyInfo> dependencies)
        {
            this.functions = functions;
            this.localDeclarations = localDeclarations;
            this.globalDeclarations = globalDeclarations;
            this.dependencies = dependencies;
        }

        /// <summary>
        /// The runtime values the script provides.
        /// </summary>
        public IEnumerable<KeyInfo> GetDeclarations() =>
            globalDeclarations.Select(x => new KeyInfo(x.name, x.valueType));

        /// <summary>
        /// The runtime values the script needs from before.
        /// </summary>
        public IEnumerable<KeyInfo> GetDependencies() => dependencies;

        internal ScriptFunction GetFunction(string functionName) =>
            functions.TryGetValue(functionName, out ScriptFunction function)
                ? function
                : throw new ScriptRuntimeException($"Script has no function \"{functionName}\".");

        /// <summary>
        /// A fresh context for running the script against the global values: the global values
        /// the script declares are set from their initial values unless already present, and
        /// every value it needs must be present.
        /// </summary>
        public ScriptRuntimeContext PrepareScript(GlobalRuntimeContext globalContext)
        {
            if (globalContext == null)
            {
                throw new ArgumentNullException(nameof(globalContext));
            }

            // Every dependency is checked before anything is written, so a missing value throws
            // with the global context left unchanged.
            foreach (KeyInfo dependency in dependencies)
            {
                if (!globalContext.VariableExists(dependency.key))
                {
                    throw new ScriptRuntimeException($"Script needs value \"{dependency.key}\", which was never set.");
                }
            }

            ScriptRuntimeContext context = new ScriptRuntimeContext(this, globalContext);
            // The context exists before any initializer runs, so initializers can evaluate against
            // it. A key already present, for example from an earlier stage, keeps its value and
            // its initializer is never evaluated.
            foreach (ScriptVariableDeclaration declaration in globalDeclarations)
            {
                if (!globalContext.VariableExists(declaration.name))
                {
                    // With no initializer the value is the type default, so "global int count;"
                    // stores 0. An initializer yielding 2.7 for an int is stored as 2, because
                    // ConvertTo truncates before DeclareVariable sees it.
                    object value = declaration.initializer == null
                        ? ScriptTypes.DefaultValue(declaration.valueType)
                        : declaration.initializer.Evaluate(context);
                    globalContext.DeclareVariable(declaration.name, declaration.valueType,
                        ScriptTypes.ConvertTo(value, declaration.valueType));
                }
            }

            // Script-level variables are built after the globals, in declaration order, and belong
            // only to this context, so each PrepareScript call starts them afresh.
            foreach (ScriptVariableDeclaration declaration in localDeclarations)
            {
                object value = declaration.initializer == null
                    ? ScriptTypes.DefaultValue(declaration.valueType)
                    : declaration.initializer.Evaluate(context);
                context.DeclareScriptVariable(declaration.name, declaration.valueType, value);
            }

            return context;
        }

        public void ExecuteFunction(string functionName, ScriptRuntimeContext context, params object[] arguments) =>
            Invoke(functionName, context, arguments);

        /// <summary>
        /// The result passes through ConvertTo before the cast. A null result asked for as int
        /// becomes 0 and as bool becomes false, while a string result asked for as int throws
        /// ScriptRuntimeException.
        /// </summary>
        public T ExecuteFunction<T>(string functionName, ScriptRuntimeContext context, params object[] arguments) =>
            (T)ScriptTypes.ConvertTo(Invoke(functionName, context, arguments), typeof(T));

        internal object Invoke(string functionName, ScriptRuntimeContext context, object[] arguments)
        {
            if (!functions.TryGetValue(functionName, out ScriptFunction function))
            {
                throw new ScriptRuntimeException($"Script has no function \"{functionName}\".");
            }

            // Null arguments are replaced by an empty array, so the function never receives a null
            // array.
            return function.Invoke(context, arguments ?? Array.Empty<object>());
        }
    }

    /// <summary>
    /// What one run of a script works in: its script-level variables and the global values.
    /// </summary>
    public class ScriptRuntimeContext
    {
        /// <summary>
        /// Keyed by name; a second declaration with the same name replaces the first rather than
        /// throwing.
        /// </summary>
        private readonly Dictionary<string, ScriptVariable> scriptVariables = new Dictionary<string, ScriptVariable>();

        public Script Script { get; }
        public GlobalRuntimeContext GlobalContext { get; }

        internal ScriptRuntimeContext(Script script, GlobalRuntimeContext globalContext)
        {
            Script = script;
            GlobalContext = globalContext;
        }

        /// <summary>
        /// The value is converted to the declared type on store, so a double declared as int is
        /// held as a truncated int.
        /// </summary>
        internal void DeclareScriptVariable(string name, Type valueType, object value) =>
            scriptVariables[name] = new ScriptVariable(valueType, ScriptTypes.ConvertTo(value, valueType));

        internal bool TryGetScriptVariable(string name, out ScriptVariable variable) =>
            scriptVariables.TryGetValue(name, out variable);
    }

    /// <summary>
    /// A function a script must define: its name, what it returns and its arguments.
    /// </summary>
    public class FunctionSignature
    {
        public readonly string identifier;
        public readonly Type returnType;
        public readonly ArgumentData[] arguments;

        public FunctionSignature(string identifier, Type returnType, params ArgumentData[] arguments)
        {
            this.identifier = identifier;
            this.returnType = returnType;
            // A null argument array becomes empty, so ToString and other callers can enumerate
            // arguments without a null check.
            this.arguments = arguments ?? Array.Empty<ArgumentData>();
        }

        /// <summary>
        /// For example, a signature named Score returning double with one int argument x prints as
        /// "double Score(int x)".
        /// </summary>
        public override string ToString() =>
            $"{ScriptTypes.Name(returnType)} {identifier}({string.Join(", ", arguments.Select(x => x.ToString()))})";
    }

    public class ArgumentData
    {
        public readonly string identifier;
        public readonly Type valueType;

        public ArgumentData(string identifier, Type valueType)
        {
            this.identifier = identifier;
            this.valueType = valueType;
        }

        public override string ToString() => $"{ScriptTypes.Name(valueType)} {identifier}";
    }

    public class ScriptParsingException : Exception
    {
        /// <summary>
        /// Position in the script source where parsing failed, kept for error reporting.
        /// </summary>
        public readonly int line;
        public readonly int column;

        public ScriptParsingException(int line, int column, string message) : base(message)
        {
            this.line = line;
            this.column = column;
        }
    }

    internal class ScriptVariable
    {
        public readonly Type valueType;
        /// <summary>
        /// Only the value may change after construction; the type fixed at declaration stays.
        /// </summary>
        public object value;

        public ScriptVariable(Type valueType, object value)
        {
            this.valueType = valueType;
            this.value = value;
        }
    }

    internal static class ScriptTypes
    {
        /// <summary>
        /// Only these keywords have script names; long and float still convert in ConvertTo, but
        /// Name reports them by their .NET names, such as Int64.
        /// </summary>
        public static readonly Dictionary<string, Type> ByName = new Dictionary<string, Type>
        {
            { "void", typeof(void) },
            { "bool", typeof(bool) },
            { "int", typeof(int) },
            { "double", typeof(double) },
            { "string", typeof(string) }
        };

        /// <summary>
        /// Reverse lookup by type, falling back to Type.Name, or to null when type is null.
        /// </summary>
        public static string Name(Type type) => ByName.FirstOrDefault(x => x.Value == type).Key ?? type?.Name;

        public static object DefaultValue(Type type)
        {
            // Any type not listed here, including void, gets null.
            if (type == typeof(string)) return "";
            if (type == typeof(bool)) return false;
            if (type == typeof(int)) return 0;
            if (type == typeof(double)) return 0.0;
            return null;
        }

        /// <summary>
        /// A value as the type a variable holds: numbers convert among themselves (a double
        /// stored in an int is truncated), other mixes are errors.
        /// </summary>
        public static object ConvertTo(object value, Type type)
        {
            // The order matters: void and object pass values through, and null becomes the type
            // default before the instance check. A null string stays null, while a null int
            // becomes 0.
            if (type == null || type == typeof(void) || type == typeof(object)) return value;
            if (value == null) return type == typeof(string) ? null : DefaultValue(type);
            if (type.IsInstanceOfType(value)) return value;
            // Going through double and casting truncates toward zero: 2.7 becomes 2 and -2.7
            // becomes -2.
            if (type == typeof(int) && IsNumber(value)) return (int)Convert.ToDouble(value);
            if (type == typeof(double) && IsNumber(value)) return Convert.ToDouble(value);
            if (type == typeof(long) && IsNumber(value)) return (long)Convert.ToDouble(value);
            if (type == typeof(float) && IsNumber(value)) return (float)Convert.ToDouble(value);
            throw new ScriptRuntimeException($"A {Name(value.GetType())} can't be used as a {Name(type)}.");
        }

        /// <summary>
        /// Only these four types count as numbers, so a decimal or short value falls through to the
        /// ScriptRuntimeException in ConvertTo.
        /// </summary>
        public static bool IsNumber(object value) =>
            value is int || value is double || value is long || value is float;
    }
}
