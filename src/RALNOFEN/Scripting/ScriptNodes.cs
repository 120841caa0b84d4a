/*
 * Executes parsed scripts as trees of statement and expression nodes, each of which runs itself
 * against a ScriptFrame. A ScriptFunction call builds a frame whose list of scopes grows and
 * shrinks as blocks and loops run. Statements report a Flow value upward, so break, continue and
 * return unwind through the enclosing blocks until a loop or Invoke handles them. Expressions
 * return plain objects: bool, int, double or string values. ScriptOperators holds the shared
 * arithmetic, comparison and truth rules. Script-level and global variables live on the
 * ScriptRuntimeContext rather than in the frame, and nested calls carry a depth that caps
 * recursion.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RALNOFEN.Scripting
{
    /// <summary>
    /// Normal lets the next statement run. The other three are returned up through Execute until a
    /// loop handles Break or Continue, or until Invoke sees Return.
    /// </summary>
    internal enum Flow { Normal, Break, Continue, Return }

    /// <summary>
    /// The parser picks the kind when it resolves a name: Local for names in a function's scopes,
    /// Global for global and extern names, and Script for other top-level variables.
    /// </summary>
    internal enum VariableKind { Local, Script, Global }

    /// <summary>
    /// One call of a script function: its local scopes and, once returned, its value.
    /// </summary>
    internal class ScriptFrame
    {
        public readonly ScriptRuntimeContext context;
        /// <summary>
        /// The innermost scope is last. The constructor's scope holds the arguments, and each
        /// BlockStatement or LoopStatement pushes its own scope on top while it runs.
        /// </summary>
        public readonly List<Dictionary<string, ScriptVariable>> scopes = new List<Dictionary<string, ScriptVariable>>();
        /// <summary>
        /// ReturnStatement sets this value, and Invoke reads it only for non-void functions.
        /// </summary>
        public object returnValue;
        /// <summary>
        /// Call nesting depth: 0 for a top call, and the parent's depth plus one for each nested
        /// script call. It is compared with ScriptFunction's limit.
        /// </summary>
        public int depth;

        public ScriptFrame(ScriptRuntimeContext context, int depth = 0)
        {
            this.context = context;
            this.depth = depth;
            scopes.Add(new Dictionary<string, ScriptVariable>());
        }

        /// <summary>
        /// The search runs from innermost to outermost, so an inner declaration hides an outer one
        /// of the same name. It throws when no scope currently holds the name.
        /// </summary>
        public ScriptVariable FindLocal(string name)
        {
            for (int i = scopes.Count - 1; i >= 0; i--)
            {
                if (scopes[i].TryGetValue(name, out ScriptVariable variable)) return variable;
            }
            throw new ScriptRuntimeException($"Variable \"{name}\" is used before it is declared.");
        }
    }

    /// <summary>
    /// A top-level variable as parsed: its name, its type and its optional initializer, which is
    /// null when the script gave none.
    /// </summary>
    internal class ScriptVariableDeclaration
    {
        public readonly string name;
        public readonly Type valueType;
        public readonly ScriptExpression initializer;

        public ScriptVariableDeclaration(string name, Type valueType, ScriptExpression initializer)
        {
            this.name = name;
            this.valueType = valueType;
            this.initializer = initializer;
        }
    }

    internal class ScriptFunction
    {
        /// <summary>
        /// The deepest depth allowed. A top call runs at 0, so calls nested down to depth 200 run
        /// and the next one throws.
        /// </summary>
        private const int MaxDepth = 200;

        public readonly string name;
        public readonly Type returnType;
        public readonly string[] argumentNames;
        public readonly Type[] argumentTypes;
        public readonly int line;
        public readonly int column;
        /// <summary>
        /// Assigned after construction, once the parser has read the function's block.
        /// </summary>
        public BlockStatement body;

        public ScriptFunction(string name, Type returnType, string[] argumentNames, Type[] argumentTypes, int line, int column)
        {
            this.name = name;
            this.returnType = returnType;
            this.argumentNames = argumentNames;
            this.argumentTypes = argumentTypes;
            this.line = line;
            this.column = column;
        }

        /// <summary>
        /// Checks the argument count and the depth limit, then binds each argument into the frame's
        /// first scope after converting it to its declared type, then runs the body. A non-void
        /// function must finish with Flow.Return; if its body runs off the end instead, the call
        /// throws. Parsed code cannot let Break or Continue reach this point, because the parser
        /// allows them only inside loops.
        /// </summary>
        public object Invoke(ScriptRuntimeContext context, object[] arguments, int depth = 0)
        {
            if (arguments.Length != argumentTypes.Length)
                throw new ScriptRuntimeException($"Function \"{name}\" takes {argumentTypes.Length} arguments.");
            if (depth > MaxDepth)
                throw new ScriptRuntimeException($"Function \"{name}\" calls itself too deeply.");

            ScriptFrame frame = new ScriptFrame(context, depth);
            for (int i = 0; i < arguments.Length; i++)
            {
                frame.scopes[0][argumentNames[i]] = new ScriptVariable(argumentTypes[i], ScriptTypes.ConvertTo(arguments[i], argumentTypes[i]));
            }

            Flow flow = body.Execute(frame);
            if (returnType != typeof(void) && flow != Flow.Return)
                throw new ScriptRuntimeException($"Function \"{name}\" ended without returning a value.");

            return returnType == typeof(void) ? null : frame.returnValue;
        }
    }

    /// <summary>
    /// Execute runs the statement and tells its caller whether to carry on or to unwind.
    /// </summary>
    internal abstract class ScriptStatement
    {
        public abstract Flow Execute(ScriptFrame frame);
    }

    internal class BlockStatement : ScriptStatement
    {
        private readonly List<ScriptStatement> statements;

        public BlockStatement(List<ScriptStatement> statements) { this.statements = statements; }

        /// <summary>
        /// Runs the statements in order inside a fresh scope and stops at the first non-Normal
        /// flow, handing it up unchanged. For example, a continue inside a loop's body block skips
        /// the rest of that block and reaches LoopStatement, which then runs the steps.
        /// </summary>
        public override Flow Execute(ScriptFrame frame)
        {
            frame.scopes.Add(new Dictionary<string, ScriptVariable>());
            try
            {
                foreach (ScriptStatement statement in statements)
                {
                    Flow flow = statement.Execute(frame);
                    if (flow != Flow.Normal) return flow;
                }
                return Flow.Normal;
            }
            finally
            {
                // Runs in finally, so the scope is popped both on return and on exceptions, which
                // keeps the scope list in step with the nesting of blocks.
                frame.scopes.RemoveAt(frame.scopes.Count - 1);
            }
        }
    }

    internal class DeclarationStatement : ScriptStatement
    {
        private readonly string name;
        private readonly Type valueType;
        private readonly ScriptExpression initializer;

        public DeclarationStatement(string name, Type valueType, ScriptExpression initializer)
        {
            this.name = name;
            this.valueType = valueType;
            this.initializer = initializer;
        }

        /// <summary>
        /// Evaluates the initializer before the name is added, then stores the result in the
        /// innermost scope, replacing any entry of that name there. Without an initializer the
        /// type's default value is used.
        /// </summary>
        public override Flow Execute(ScriptFrame frame)
        {
            object value = initializer == null ? ScriptTypes.DefaultValue(valueType) : initializer.Evaluate(frame);
            frame.scopes[frame.scopes.Count - 1][name] = new ScriptVariable(valueType, ScriptTypes.ConvertTo(value, valueType));
            return Flow.Normal;
        }
    }

    internal class ExpressionStatement : ScriptStatement
    {
        private readonly ScriptExpression expression;

        public ExpressionStatement(ScriptExpression expression) { this.expression = expression; }

        /// <summary>
        /// Evaluates the expression for its side effects, such as an assignment or a call, and
        /// drops the value.
        /// </summary>
        public override Flow Execute(ScriptFrame frame)
        {
            expression.Evaluate(frame);
            return Flow.Normal;
        }
    }

    internal class IfStatement : ScriptStatement
    {
        private readonly ScriptExpression condition;
        private readonly ScriptStatement then;
        private readonly ScriptStatement otherwise;

        public IfStatement(ScriptExpression condition, ScriptStatement then, ScriptStatement otherwise)
        {
            this.condition = condition;
            this.then = then;
            this.otherwise = otherwise;
        }

        /// <summary>
        /// The condition must be a bool, because IsTrue throws otherwise. With no else branch, a
        /// false condition yields Normal. Whatever flow the chosen branch returns passes straight
        /// up.
        /// </summary>
        public override Flow Execute(ScriptFrame frame)
        {
            if (ScriptOperators.IsTrue(condition.Evaluate(frame))) return then.Execute(frame);
            return otherwise?.Execute(frame) ?? Flow.Normal;
        }
    }

    /// <summary>
    /// Serves both while loops, which have no initializer and no steps, and for loops.
    /// </summary>
    internal class LoopStatement : ScriptStatement
    {
        /// <summary>
        /// At most this many bodies run. If the condition is still true after that, the loop
        /// throws.
        /// </summary>
        private const int MaxIterations = 1000000;

        private readonly ScriptStatement initializer;
        private readonly ScriptExpression condition;
        private readonly List<ScriptExpression> steps;
        private readonly ScriptStatement body;

        public LoopStatement(ScriptStatement initializer, ScriptExpression condition, List<ScriptExpression> steps, ScriptStatement body)
        {
            this.initializer = initializer;
            this.condition = condition;
            this.steps = steps;
            this.body = body;
        }

        /// <summary>
        /// Pushes one scope for the whole loop, so a variable declared in a for initializer lives
        /// across iterations and disappears afterwards. A null condition counts as always true.
        /// Break leaves with Normal and Return passes up. Normal or Continue fall through to the
        /// steps, and then the condition is checked again.
        /// </summary>
        public override Flow Execute(ScriptFrame frame)
        {
            frame.scopes.Add(new Dictionary<string, ScriptVariable>());
            try
            {
                // Its flow is ignored. Parsed initializers are only declarations or expression
                // statements, and both always return Normal.
                initializer?.Execute(frame);
                for (int iteration = 0; condition == null || ScriptOperators.IsTrue(condition.Evaluate(frame)); iteration++)
                {
                    if (iteration >= MaxIterations) throw new ScriptRuntimeException("A loop ran too long.");
                    Flow flow = body.Execute(frame);
                    if (flow == Flow.Break) break;
                    if (flow == Flow.Return) return flow;
                    if (steps != null)
                    {
                        foreach (ScriptExpression step in steps) step.Evaluate(frame);
                    }
                }
                return Flow.Normal;
            }
            finally
            {
                frame.scopes.RemoveAt(frame.scopes.Count - 1);
            }
        }
    }

    internal class ReturnStatement : ScriptStatement
    {
        private readonly ScriptExpression value;
        private readonly Type returnType;

        public ReturnStatement(ScriptExpression value, Type returnType)
        {
            this.value = value;
            this.returnType = returnType;
        }

        public override Flow Execute(ScriptFrame frame)
        {
            // Converts to the function's declared return type here, so Invoke hands back an
            // already converted value. A bare return stores null.
            frame.returnValue = value == null ? null : ScriptTypes.ConvertTo(value.Evaluate(frame), returnType);
            return Flow.Return;
        }
    }

    /// <summary>
    /// Used for break and continue. It only reports its flow, so the enclosing nodes unwind.
    /// </summary>
    internal class JumpStatement : ScriptStatement
    {
        private readonly Flow flow;

        public JumpStatement(Flow flow) { this.flow = flow; }

        public override Flow Execute(ScriptFrame frame) => flow;
    }

    internal abstract class ScriptExpression
    {
        public abstract object Evaluate(ScriptFrame frame);

        /// <summary>
        /// Evaluates in a fresh frame at depth 0 with one empty scope, so no local variable is
        /// visible. Only constants, calls, Script names and Global names resolve.
        /// </summary>
        public object Evaluate(ScriptRuntimeContext context) => Evaluate(new ScriptFrame(context));
    }

    internal class ConstantExpression : ScriptExpression
    {
        private readonly object value;

        public ConstantExpression(object value) { this.value = value; }

        public override object Evaluate(ScriptFrame frame) => value;
    }

    internal class VariableExpression : ScriptExpression
    {
        public readonly string name;
        public readonly Type valueType;
        private readonly VariableKind kind;
        public readonly int line;
        public readonly int column;

        public VariableExpression(string name, Type valueType, VariableKind kind, ScriptParser.Token token)
        {
            this.name = name;
            this.valueType = valueType;
            this.kind = kind;
            line = token.line;
            column = token.column;
        }

        /// <summary>
        /// Local names are looked up through the frame's scopes at run time. A Script name must
        /// already hold a value in the context, so reading one before it is set throws. Global
        /// names are read through the global context using the declared type.
        /// </summary>
        public override object Evaluate(ScriptFrame frame)
        {
            switch (kind)
            {
                case VariableKind.Local:
                    return frame.FindLocal(name).value;
                case VariableKind.Script:
                    if (frame.context.TryGetScriptVariable(name, out ScriptVariable variable)) return variable.value;
                    throw new ScriptRuntimeException($"Variable \"{name}\" is used before it is set.");
                default:
                    return frame.context.GlobalContext.GetExistingValue(name, valueType);
            }
        }

        /// <summary>
        /// Converts first, so every kind stores a value of the declared type. It returns the
        /// converted value, so an assignment expression or a StepExpression sees what was stored.
        /// Local writes change the variable object that FindLocal found. Script and Global writes
        /// go through the context's declare methods.
        /// </summary>
        public object Assign(ScriptFrame frame, object value)
        {
            object converted = ScriptTypes.ConvertTo(value, valueType);
            switch (kind)
            {
                case VariableKind.Local:
                    frame.FindLocal(name).value = converted;
                    break;
                case VariableKind.Script:
                    frame.context.DeclareScriptVariable(name, valueType, converted);
                    break;
                default:
                    frame.context.GlobalContext.DeclareVariable(name, valueType, converted);
                    break;
            }
            return converted;
        }
    }

    internal class AssignExpression : ScriptExpression
    {
        private readonly VariableExpression target;
        private readonly ScriptExpression value;

        public AssignExpression(VariableExpression target, ScriptExpression value)
        {
            this.target = target;
            this.value = value;
        }

        /// <summary>
        /// Evaluates the right side first and then stores it. The result is the stored value, which
        /// lets a = b = 1 chain.
        /// </summary>
        public override object Evaluate(ScriptFrame frame) => target.Assign(frame, value.Evaluate(frame));
    }

    internal class StepExpression : ScriptExpression
    {
        private readonly VariableExpression target;
        private readonly int step;
        private readonly bool prefix;

        public StepExpression(VariableExpression target, int step, bool prefix)
        {
            this.target = target;
            this.step = step;
            this.prefix = prefix;
        }

        /// <summary>
        /// Reads the current value, adds the step of +1 or -1 using the ordinary + rules, and
        /// stores the sum. It returns the new value for the prefix form and the old value for the
        /// postfix form. With x holding 5, x++ yields 5 and leaves 6, while ++x yields 6.
        /// </summary>
        public override object Evaluate(ScriptFrame frame)
        {
            object before = target.Evaluate(frame);
            object after = target.Assign(frame, ScriptOperators.Binary("+", before, step));
            return prefix ? after : before;
        }
    }

    internal class TernaryExpression : ScriptExpression
    {
        private readonly ScriptExpression condition;
        private readonly ScriptExpression whenTrue;
        private readonly ScriptExpression whenFalse;

        public TernaryExpression(ScriptExpression condition, ScriptExpression whenTrue, ScriptExpression whenFalse)
        {
            this.condition = condition;
            this.whenTrue = whenTrue;
            this.whenFalse = whenFalse;
        }

        /// <summary>
        /// Only the chosen branch is evaluated, and the condition must be a bool.
        /// </summary>
        public override object Evaluate(ScriptFrame frame) =>
            ScriptOperators.IsTrue(condition.Evaluate(frame)) ? whenTrue.Evaluate(frame) : whenFalse.Evaluate(frame);
    }

    internal class UnaryExpression : ScriptExpression
    {
        private readonly string op;
        private readonly ScriptExpression operand;
        private readonly int line;
        private readonly int column;

        public UnaryExpression(string op, ScriptExpression operand, ScriptParser.Token token)
        {
            this.op = op;
            this.operand = operand;
            line = token.line;
            column = token.column;
        }

        /// <summary>
        /// For "!" the operand must be a bool, checked through IsTrue. Every other operator is
        /// handled as "-": an int stays an int and any other number becomes a double, so -(2) is
        /// int -2 and -(2.5) is double -2.5. Anything else throws with this node's position.
        /// </summary>
        public override object Evaluate(ScriptFrame frame)
        {
            object value = operand.Evaluate(frame);
            if (op == "!") return !ScriptOperators.IsTrue(value);
            if (value is int i) return -i;
            if (ScriptTypes.IsNumber(value)) return -Convert.ToDouble(value);
            throw new ScriptRuntimeException($"Line {line}, column {column}: \"-\" needs a number.");
        }
    }

    internal class BinaryExpression : ScriptExpression
    {
        private readonly string op;
        private readonly ScriptExpression left;
        private readonly ScriptExpression right;
        private readonly int line;
        private readonly int column;

        public BinaryExpression(string op, ScriptExpression left, ScriptExpression right, ScriptParser.Token token)
        {
            this.op = op;
            this.left = left;
            this.right = right;
            line = token.line;
            column = token.column;
        }

        /// <summary>
        /// &amp;&amp; and || short-circuit: the right side is evaluated only when the left side
        /// does not decide the result, and both sides must be bools. Every other operator evaluates
        /// left then right and hands both values to ScriptOperators.Binary.
        /// </summary>
        public override object Evaluate(ScriptFrame frame)
        {
            if (op == "&&") return ScriptOperators.IsTrue(left.Evaluate(frame)) && ScriptOperators.IsTrue(right.Evaluate(frame));
            if (op == "||") return ScriptOperators.IsTrue(left.Evaluate(frame)) || ScriptOperators.IsTrue(right.Evaluate(frame));

            try
            {
                return ScriptOperators.Binary(op, left.Evaluate(frame), right.Evaluate(frame));
            }
            catch (ScriptRuntimeException e)
            {
                // Runtime errors raised while evaluating or combining the operands are rethrown
                // with this operator's line and column in front.
                throw new ScriptRuntimeException($"Line {line}, column {column}: {e.Message}");
            }
        }
    }

    internal class CallExpression : ScriptExpression
    {
        /// <summary>
        /// Built-in functions over doubles. A call whose name is a key here is bound to the
        /// built-in in the constructor, whatever script functions exist, and the parser leaves such
        /// calls out of its function checks.
        /// </summary>
        private static readonly Dictionary<string, Func<double[], double>> Builtins = new Dictionary<string, Func<double[], double>>
        {
            { "Min", a => a.Min() },
            { "Max", a => a.Max() },
            { "Abs", a => System.Math.Abs(a[0]) },
            { "Floor", a => System.Math.Floor(a[0]) },
            { "Ceiling", a => System.Math.Ceiling(a[0]) },
            { "Round", a => System.Math.Round(a[0]) },
            { "Sqrt", a => System.Math.Sqrt(a[0]) },
            { "Pow", a => System.Math.Pow(a[0], a[1]) }
        };

        public readonly string name;
        public readonly ScriptExpression[] arguments;
        public readonly Func<double[], double> builtin;
        public readonly int line;
        public readonly int column;

        public CallExpression(string name, ScriptExpression[] arguments, ScriptParser.Token token)
        {
            this.name = name;
            this.arguments = arguments;
            line = token.line;
            column = token.column;
            Builtins.TryGetValue(name, out builtin);
        }

        public override object Evaluate(ScriptFrame frame)
        {
            // All arguments are evaluated left to right before either kind of call.
            object[] values = arguments.Select(x => x.Evaluate(frame)).ToArray();
            if (builtin != null)
            {
                // A built-in needs at least one argument, and every argument must be a number.
                if (values.Length == 0 || !values.All(ScriptTypes.IsNumber))
                    throw new ScriptRuntimeException($"Line {line}, column {column}: {name} needs numbers.");
                double result = builtin(values.Select(Convert.ToDouble).ToArray());
                // Only Min, Max and Abs keep int results, and only when every argument is an int.
                // Min(3, 7) gives int 3, Min(3, 7.5) gives double 3.0, and Floor(2) gives double
                // 2.0.
                bool integral = values.All(x => x is int) && (name == "Min" || name == "Max" || name == "Abs");
                return integral ? (object)(int)result : result;
            }

            ScriptRuntimeContext context = frame.context;
            // A script function is looked up by name on the context's script and runs one level
            // deeper, which is what lets Invoke stop runaway recursion.
            return context.Script.GetFunction(name).Invoke(context, values, frame.depth + 1);
        }
    }

    internal static class ScriptOperators
    {
        /// <summary>
        /// There is no implicit truthiness: only a bool passes, so a number or string used as a
        /// condition throws.
        /// </summary>
        public static bool IsTrue(object value)
        {
            if (value is bool b) return b;
            throw new ScriptRuntimeException("A condition must be a bool.");
        }

        /// <summary>
        /// Picks the rule in order: string concatenation, then equality, then arithmetic and
        /// comparison on numbers.
        /// </summary>
        public static object Binary(string op, object a, object b)
        {
            // If either side of + is a string, both sides are formatted with the invariant culture
            // and joined. So "n=" + 1.5 yields "n=1.5" whatever the host's culture.
            if (op == "+" && (a is string || b is string))
            {
                return Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture) +
                    Convert.ToString(b, System.Globalization.CultureInfo.InvariantCulture);
            }

            if (op == "==" || op == "!=")
            {
                // Two numbers compare as doubles, so 1 == 1.0 is true. Any other pair uses
                // object.Equals, so strings compare by content and an int never equals a bool or a
                // string.
                bool equal = ScriptTypes.IsNumber(a) && ScriptTypes.IsNumber(b)
                    ? Convert.ToDouble(a) == Convert.ToDouble(b)
                    : Equals(a, b);
                return op == "==" ? equal : !equal;
            }

            // From here on both operands must be numbers, so < or - applied to strings or bools
            // throws.
            if (!ScriptTypes.IsNumber(a) || !ScriptTypes.IsNumber(b))
                throw new ScriptRuntimeException($"\"{op}\" needs numbers.");

            // A pair of ints keeps int arithmetic for + - * / %. C# int division truncates, so 7 /
            // 2 is 3 and -7 / 2 is -3. Comparisons are not handled here and fall through to the
            // double switch below.
            if (a is int x && b is int y)
            {
                switch (op)
                {
                    case "+": return x + y;
                    case "-": return x - y;
                    case "*": return x * y;
                    case "/":
                        if (y == 0) throw new ScriptRuntimeException("Division by zero.");
                        return x / y;
                    case "%":
                        if (y == 0) throw new ScriptRuntimeException("Division by zero.");
                        return x % y;
                }
            }

            // Mixed or double operands are combined and compared as doubles, so 7 / 2.0 is 3.5.
            // Double division by zero follows the IEEE rules and yields an infinity or NaN instead
            // of throwing.
            double l = Convert.ToDouble(a), r = Convert.ToDouble(b);
            switch (op)
            {
                case "+": return l + r;
                case "-": return l - r;
                case "*": return l * r;
                case "/": return l / r;
                case "%": return l % r;
                case "<": return l < r;
                case ">": return l > r;
                case "<=": return l <= r;
                case ">=": return l >= r;
            }

            throw new ScriptRuntimeException($"Unknown operator \"{op}\".");
        }
    }
}
