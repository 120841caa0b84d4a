/*
 * Turns stage script text into a Script in three steps. A lexer splits the text into tokens
 * carrying line and column, a recursive-descent parser builds the statement and expression nodes,
 * and LexAndParseScript then checks the required function signatures. The parser resolves each
 * variable name at the point where it is met. It uses a stack of local scope dictionaries and a
 * table of top-level names, so a name must be declared above its use. Calls to script functions
 * are collected and checked only after the whole script is read, so a function may be called
 * before it is defined.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace RALNOFEN.Scripting
{
    /// <summary>
    /// Reads the stage scripts: a small C-like language of bool, int, double and string values.
    /// At the top level a script holds functions ("bool RunStage() { ... }"), script variables
    /// ("int count = 0;"), the runtime values it provides ("global int level = 1;") and those it
    /// reads from earlier stages ("extern double threshold;"). Statements: declarations,
    /// assignments (= += -= *= /= %= ++ --), if/else, while, for, break, continue, return and
    /// calls; the functions Min, Max, Abs, Floor, Ceiling, Round, Sqrt and Pow are built in.
    /// </summary>
    public static class ScriptParser
    {
        /// <summary>
        /// Parses the script and checks it defines each required function with its return type
        /// and arguments. Any fault throws ScriptParsingException with its line and column.
        /// </summary>
        public static Script LexAndParseScript(string script, params FunctionSignature[] requiredFunctions)
        {
            // A null script is lexed as empty text, which gives only the End token and so a script
            // with no members.
            Parser parser = new Parser(Lexer.Lex(script ?? ""));
            Script parsed = parser.ParseScript();

            // A null list means nothing is required. Each required function is found by name and
            // then matched on its return type, its argument count and each argument type in order.
            // Argument names are not compared.
            foreach (FunctionSignature signature in requiredFunctions ?? Array.Empty<FunctionSignature>())
            {
                if (!parser.functions.TryGetValue(signature.identifier, out ScriptFunction function))
                {
                    // Position 0, 0 marks an error that belongs to no place in the text.
                    throw new ScriptParsingException(0, 0, $"Script must define function {signature}.");
                }

                // Zip is reached only after the lengths have matched, so every pair of argument
                // types gets compared.
                bool matches = function.returnType == signature.returnType &&
                    function.argumentTypes.Length == signature.arguments.Length &&
                    function.argumentTypes.Zip(signature.arguments, (a, b) => a == b.valueType).All(x => x);
                if (!matches)
                {
                    throw new ScriptParsingException(function.line, function.column,
                        $"Function {signature.identifier} must have the signature {signature}.");
                }
            }

            return parsed;
        }

        internal enum TokenKind { Identifier, Integer, Real, String, Symbol, End }

        internal class Token
        {
            public TokenKind kind;
            public string text;
            /// <summary>
            /// Holds the parsed int, double or string for literal tokens and stays null otherwise.
            /// For a string token, text holds the unescaped content, not the quoted source.
            /// </summary>
            public object value;
            public int line;
            public int column;

            /// <summary>
            /// Used in error messages: the quoted text, or "end of script" for the End token.
            /// </summary>
            public override string ToString() => kind == TokenKind.End ? "end of script" : $"\"{text}\"";
        }

        private static class Lexer
        {
            /// <summary>
            /// Two-character symbols come first because the lexer takes the first entry that
            /// matches at the current position. So "+=" is read as one token instead of "+"
            /// followed by "=".
            /// </summary>
            private static readonly string[] Symbols =
            {
                "++", "--", "+=", "-=", "*=", "/=", "%=", "==", "!=", "<=", ">=", "&&", "||",
                "+", "-", "*", "/", "%", "=", "<", ">", "!", "(", ")", "{", "}", ",", ";", "?", ":"
            };

            /// <summary>
            /// Scans left to right, skipping whitespace and comments, and emits one token for each
            /// identifier, number, string or symbol, with the line and column where it starts. An
            /// End token is always appended, so the parser can stop on it instead of running off
            /// the list.
            /// </summary>
            public static List<Token> Lex(string text)
            {
                List<Token> tokens = new List<Token>();
                int i = 0, line = 1, column = 1;

                // Moves forward count characters and keeps line and column in step. A newline
                // starts the next line at column 1, and every other character, tabs included,
                // counts as one column.
                void Advance(int count)
                {
                    for (int k = 0; k < count; k++)
                    {
                        if (text[i] == '\n') { line++; column = 1; }
                        else { column++; }
                        i++;
                    }
                }

                while (i < text.Length)
                {
                    char c = text[i];
                    if (char.IsWhiteSpace(c)) { Advance(1); continue; }

                    // A line comment is skipped up to the newline, which the whitespace branch
                    // then consumes.
                    if (c == '/' && i + 1 < text.Length && text[i + 1] == '/')
                    {
                        while (i < text.Length && text[i] != '\n') Advance(1);
                        continue;
                    }

                    if (c == '/' && i + 1 < text.Length && text[i + 1] == '*')
                    {
                        int end = text.IndexOf("*/", i + 2, StringComparison.Ordinal);
                        if (end < 0) throw new ScriptParsingException(line, column, "Comment is never closed.");
                        Advance(end + 2 - i);
                        continue;
                    }

                    Token token = new Token { line = line, column = column };
                    // Identifiers start with a letter or underscore. Keywords are lexed as
                    // identifiers too, and the parser tells them apart.
                    if (char.IsLetter(c) || c == '_')
                    {
                        int start = i;
                        while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_')) Advance(1);
                        token.kind = TokenKind.Identifier;
                        token.text = text.Substring(start, i - start);
                    }
                    else if (char.IsDigit(c) || (c == '.' && i + 1 < text.Length && char.IsDigit(text[i + 1])))
                    {
                        // A number starts with a digit, or with a dot followed by a digit as in
                        // .5. Digits and dots are taken greedily, and any dot makes the token
                        // Real, so 1.2.3 is read as one token and fails with Bad number.
                        int start = i;
                        bool real = false;
                        while (i < text.Length && (char.IsDigit(text[i]) || text[i] == '.'))
                        {
                            real |= text[i] == '.';
                            Advance(1);
                        }
                        token.text = text.Substring(start, i - start);
                        if (real)
                        {
                            token.kind = TokenKind.Real;
                            if (!double.TryParse(token.text, NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
                                throw new ScriptParsingException(token.line, token.column, $"Bad number {token.text}.");
                            token.value = d;
                        }
                        else
                        {
                            token.kind = TokenKind.Integer;
                            // NumberStyles.None accepts digits only. So a literal never carries a
                            // sign, since a leading minus is a separate token, and a value beyond
                            // int range such as 3000000000 fails with Bad number.
                            if (!int.TryParse(token.text, NumberStyles.None, CultureInfo.InvariantCulture, out int n))
                                throw new ScriptParsingException(token.line, token.column, $"Bad number {token.text}.");
                            token.value = n;
                        }
                    }
                    else if (c == '"')
                    {
                        // String literals may not span lines. A backslash keeps the next character
                        // as it is, except that n and t become a newline and a tab, so a backslash
                        // before a quote puts a quote in the string.
                        StringBuilder builder = new StringBuilder();
                        Advance(1);
                        while (true)
                        {
                            if (i >= text.Length || text[i] == '\n')
                                throw new ScriptParsingException(token.line, token.column, "String is never closed.");
                            if (text[i] == '"') { Advance(1); break; }
                            // A backslash as the very last character fails the i + 1 check and is
                            // kept as a literal. The loop then reports the string as never closed.
                            if (text[i] == '\\' && i + 1 < text.Length)
                            {
                                char escaped = text[i + 1];
                                builder.Append(escaped == 'n' ? '\n' : escaped == 't' ? '\t' : escaped);
                                Advance(2);
                                continue;
                            }
                            builder.Append(text[i]);
                            Advance(1);
                        }
                        token.kind = TokenKind.String;
                        token.text = builder.ToString();
                        token.value = token.text;
                    }
                    else
                    {
                        // Tries each symbol at the current position in table order, comparing the
                        // text from i against the symbol with ordinal comparison.
                        string symbol = Symbols.FirstOrDefault(s => string.CompareOrdinal(text, i, s, 0, s.Length) == 0);
                        if (symbol == null)
                            throw new ScriptParsingException(line, column, $"Unexpected character '{c}'.");
                        token.kind = TokenKind.Symbol;
                        token.text = symbol;
                        Advance(symbol.Length);
                    }

                    tokens.Add(token);
                }

                tokens.Add(new Token { kind = TokenKind.End, text = "", line = line, column = column });
                return tokens;
            }
        }

        private class Parser
        {
            /// <summary>
            /// ParseName rejects these words as variable, argument or function names, and
            /// ParsePrimary never reads them as variables or calls.
            /// </summary>
            private static readonly HashSet<string> Keywords = new HashSet<string>
            {
                "global", "extern", "if", "else", "while", "for", "return", "break", "continue", "true", "false",
                "void", "bool", "int", "double", "string"
            };

            private readonly List<Token> tokens;
            /// <summary>
            /// Index of the current token. It only moves forward.
            /// </summary>
            private int position;

            public readonly Dictionary<string, ScriptFunction> functions = new Dictionary<string, ScriptFunction>();
            /// <summary>
            /// Top-level script variables, those with no global or extern keyword, in source order.
            /// </summary>
            private readonly List<ScriptVariableDeclaration> localDeclarations = new List<ScriptVariableDeclaration>();
            /// <summary>
            /// Global values the script provides, with their optional initializers.
            /// </summary>
            private readonly List<ScriptVariableDeclaration> globalDeclarations = new List<ScriptVariableDeclaration>();
            /// <summary>
            /// Extern names the script reads, with their types.
            /// </summary>
            private readonly List<KeyInfo> dependencies = new List<KeyInfo>();

            // Names visible at top level: script variables and global values, with their types.
            private readonly Dictionary<string, Type> topLevelNames = new Dictionary<string, Type>();
            /// <summary>
            /// Names declared with global or extern. ResolveVariable gives these
            /// VariableKind.Global and gives other top-level names VariableKind.Script.
            /// </summary>
            private readonly HashSet<string> globalNames = new HashSet<string>();
            /// <summary>
            /// Parse-time stack of local names and types for the function being parsed; it is empty
            /// at top level. Scopes are pushed and popped around function arguments, blocks, for
            /// headers and the bodies of if, while and for.
            /// </summary>
            private readonly List<Dictionary<string, Type>> scopes = new List<Dictionary<string, Type>>();
            /// <summary>
            /// Calls to non-built-in functions, checked against the function table once every
            /// function is known.
            /// </summary>
            private readonly List<CallExpression> calls = new List<CallExpression>();
            /// <summary>
            /// Return type of the function whose body is being parsed, used to check return
            /// statements.
            /// </summary>
            private Type currentReturnType;
            /// <summary>
            /// How many loops enclose the statement being parsed. Break and continue are rejected
            /// when it is zero.
            /// </summary>
            private int loopDepth;

            public Parser(List<Token> tokens)
            {
                this.tokens = tokens;
            }

            private Token Current => tokens[position];

            private Token Next() => tokens[position++];

            /// <summary>
            /// Compares the token text whatever the token's kind, except that a string literal
            /// never matches. So a quoted "if" or "(" is not taken for a keyword or symbol.
            /// </summary>
            private bool Is(string text) => Current.kind != TokenKind.String && Current.text == text;

            private bool Accept(string text)
            {
                if (!Is(text)) return false;
                position++;
                return true;
            }

            private Token Expect(string text)
            {
                if (!Is(text)) throw Error(Current, $"Expected \"{text}\" but found {Current}.");
                return Next();
            }

            private static ScriptParsingException Error(Token token, string message) =>
                new ScriptParsingException(token.line, token.column, message);

            /// <summary>
            /// True when the current token names a type. Statements use it to tell a declaration
            /// from an expression.
            /// </summary>
            private bool IsTypeName => Current.kind == TokenKind.Identifier && ScriptTypes.ByName.ContainsKey(Current.text);

            /// <summary>
            /// Void is allowed only for function return types.
            /// </summary>
            private Type ParseType(bool allowVoid)
            {
                Token token = Next();
                if (token.kind != TokenKind.Identifier || !ScriptTypes.ByName.TryGetValue(token.text, out Type type))
                    throw Error(token, $"Expected a type but found {token}.");
                if (type == typeof(void) && !allowVoid)
                    throw Error(token, "A variable can't be void.");
                return type;
            }

            private Token ParseName()
            {
                Token token = Next();
                if (token.kind != TokenKind.Identifier || Keywords.Contains(token.text))
                    throw Error(token, $"Expected a name but found {token}.");
                return token;
            }

            /// <summary>
            /// Rejects a name already used by a top-level variable, a global, an extern, a function
            /// or a name in any open local scope. At top level no local scopes are open, so only
            /// the top-level and function tables matter.
            /// </summary>
            private void CheckFree(Token name)
            {
                if (topLevelNames.ContainsKey(name.text) || functions.ContainsKey(name.text) ||
                    scopes.Any(s => s.ContainsKey(name.text)))
                    throw Error(name, $"\"{name.text}\" is already declared.");
            }

            /// <summary>
            /// Reads top-level members until End. Each branch parses its initializer before it
            /// registers the name, so an initializer can refer only to names declared above it,
            /// never to itself.
            /// </summary>
            public Script ParseScript()
            {
                while (Current.kind != TokenKind.End)
                {
                    if (Accept("global"))
                    {
                        Type type = ParseType(false);
                        Token name = ParseName();
                        CheckFree(name);
                        ScriptExpression initializer = Accept("=") ? ParseExpression() : null;
                        Expect(";");
                        topLevelNames[name.text] = type;
                        globalNames.Add(name.text);
                        globalDeclarations.Add(new ScriptVariableDeclaration(name.text, type, initializer));
                    }
                    else if (Accept("extern"))
                    {
                        Type type = ParseType(false);
                        Token name = ParseName();
                        CheckFree(name);
                        Expect(";");
                        topLevelNames[name.text] = type;
                        globalNames.Add(name.text);
                        dependencies.Add(new KeyInfo(name.text, type));
                    }
                    else
                    {
                        // Without a keyword, a type followed by a name starts either a function,
                        // when "(" follows, or a script variable. Void is accepted in the type
                        // only for the function case.
                        Type type = ParseType(true);
                        Token name = ParseName();
                        if (Is("("))
                        {
                            ParseFunction(type, name);
                        }
                        else
                        {
                            if (type == typeof(void)) throw Error(name, "A variable can't be void.");
                            CheckFree(name);
                            ScriptExpression initializer = Accept("=") ? ParseExpression() : null;
                            Expect(";");
                            topLevelNames[name.text] = type;
                            localDeclarations.Add(new ScriptVariableDeclaration(name.text, type, initializer));
                        }
                    }
                }

                // Only now are all functions known, so calls may refer to functions defined later.
                // Argument counts are checked here and argument types are not, since Invoke
                // converts each value at run time.
                foreach (CallExpression call in calls.Where(x => x.builtin == null))
                {
                    if (!functions.TryGetValue(call.name, out ScriptFunction function))
                        throw new ScriptParsingException(call.line, call.column, $"No function named \"{call.name}\".");
                    if (function.argumentTypes.Length != call.arguments.Length)
                        throw new ScriptParsingException(call.line, call.column,
                            $"Function \"{call.name}\" takes {function.argumentTypes.Length} arguments.");
                }

                return new Script(functions, localDeclarations, globalDeclarations, dependencies);
            }

            /// <summary>
            /// The argument names form the outer parse scope, and ParseBlock pushes the body's
            /// scope above it. This matches run time, where the frame's first scope holds the
            /// arguments under the body block's scope. Because ParseDeclaration searches every open
            /// scope, a local may not reuse an argument name.
            /// </summary>
            private void ParseFunction(Type returnType, Token name)
            {
                CheckFree(name);
                Expect("(");
                List<string> argumentNames = new List<string>();
                List<Type> argumentTypes = new List<Type>();
                Dictionary<string, Type> scope = new Dictionary<string, Type>();
                if (!Is(")"))
                {
                    do
                    {
                        Type type = ParseType(false);
                        Token argument = ParseName();
                        // Arguments are checked only against each other, so an argument may share
                        // a name with a script variable and then hides it inside the body.
                        if (scope.ContainsKey(argument.text)) throw Error(argument, $"\"{argument.text}\" is already declared.");
                        scope[argument.text] = type;
                        argumentNames.Add(argument.text);
                        argumentTypes.Add(type);
                    }
                    while (Accept(","));
                }
                Expect(")");

                ScriptFunction function = new ScriptFunction(name.text, returnType, argumentNames.ToArray(), argumentTypes.ToArray(), name.line, name.column);
                // The function is registered before its body is parsed. CheckFree has already
                // ruled out a duplicate, so Add cannot throw here.
                functions.Add(name.text, function);

                scopes.Add(scope);
                // Set once per function. Functions do not nest, so it never needs restoring.
                currentReturnType = returnType;
                function.body = ParseBlock();
                scopes.RemoveAt(scopes.Count - 1);
            }

            /// <summary>
            /// A block gets its own parse scope, popped at the closing brace, so its declarations
            /// are not visible after it. Running into End before the brace is an error at the end
            /// position.
            /// </summary>
            private BlockStatement ParseBlock()
            {
                Expect("{");
                scopes.Add(new Dictionary<string, Type>());
                List<ScriptStatement> statements = new List<ScriptStatement>();
                while (!Accept("}"))
                {
                    if (Current.kind == TokenKind.End) throw Error(Current, "Block is never closed.");
                    statements.Add(ParseStatement());
                }
                scopes.RemoveAt(scopes.Count - 1);
                return new BlockStatement(statements);
            }

            private ScriptStatement ParseStatement()
            {
                Token start = Current;
                if (Is("{")) return ParseBlock();

                if (Accept("if"))
                {
                    Expect("(");
                    ScriptExpression condition = ParseExpression();
                    Expect(")");
                    // Each branch is parsed in its own scope, so a lone declaration used as a
                    // branch does not stay visible after the if.
                    ScriptStatement then = ParseScopedStatement();
                    ScriptStatement otherwise = Accept("else") ? ParseScopedStatement() : null;
                    return new IfStatement(condition, then, otherwise);
                }

                if (Accept("while"))
                {
                    Expect("(");
                    ScriptExpression condition = ParseExpression();
                    Expect(")");
                    // Raised only while the body is parsed, so break and continue are accepted
                    // inside the loop body.
                    loopDepth++;
                    ScriptStatement body = ParseScopedStatement();
                    loopDepth--;
                    return new LoopStatement(null, condition, null, body);
                }

                if (Accept("for"))
                {
                    Expect("(");
                    // The for header gets its own scope, so a variable declared in the initializer
                    // is visible in the condition, the steps and the body but not after the loop,
                    // just as with LoopStatement's run-time scope.
                    scopes.Add(new Dictionary<string, Type>());
                    ScriptStatement initializer = null;
                    // A leading type name makes the initializer a declaration. Otherwise it is an
                    // expression such as i = 0.
                    if (!Is(";")) initializer = IsTypeName ? ParseDeclaration() : new ExpressionStatement(ParseExpression());
                    Expect(";");
                    // An empty condition is stored as null, which LoopStatement treats as always
                    // true.
                    ScriptExpression condition = Is(";") ? null : ParseExpression();
                    Expect(";");
                    List<ScriptExpression> steps = new List<ScriptExpression>();
                    if (!Is(")"))
                    {
                        // Several steps may be separated by commas. They run in order after each
                        // pass of the body.
                        do { steps.Add(ParseExpression()); } while (Accept(","));
                    }
                    Expect(")");
                    loopDepth++;
                    ScriptStatement body = ParseScopedStatement();
                    loopDepth--;
                    scopes.RemoveAt(scopes.Count - 1);
                    return new LoopStatement(initializer, condition, steps, body);
                }

                if (Accept("return"))
                {
                    ScriptExpression value = null;
                    // Whether a value is present must match the function: a value in a void
                    // function, or a bare return in any other function, is an error reported at
                    // the return keyword.
                    if (!Is(";"))
                    {
                        if (currentReturnType == typeof(void)) throw Error(start, "A void function returns no value.");
                        value = ParseExpression();
                    }
                    else if (currentReturnType != typeof(void))
                    {
                        throw Error(start, $"The function must return a {ScriptTypes.Name(currentReturnType)}.");
                    }
                    Expect(";");
                    return new ReturnStatement(value, currentReturnType);
                }

                if (Is("break") || Is("continue"))
                {
                    Token token = Next();
                    // Rejected when no while or for encloses the statement.
                    if (loopDepth == 0) throw Error(token, $"\"{token.text}\" outside a loop.");
                    Expect(";");
                    return new JumpStatement(token.text == "break" ? Flow.Break : Flow.Continue);
                }

                // A statement that starts with a type name is a declaration. ParseDeclaration
                // leaves the semicolon to its caller because the for header consumes its own.
                if (IsTypeName)
                {
                    ScriptStatement declaration = ParseDeclaration();
                    Expect(";");
                    return declaration;
                }

                ScriptExpression expression = ParseExpression();
                Expect(";");
                return new ExpressionStatement(expression);
            }

            private ScriptStatement ParseScopedStatement()
            {
                scopes.Add(new Dictionary<string, Type>());
                ScriptStatement statement = ParseStatement();
                scopes.RemoveAt(scopes.Count - 1);
                return statement;
            }

            /// <summary>
            /// The initializer is parsed before the name enters the scope, so in int x = x + 1 the
            /// right-hand x must resolve to an outer or top-level name. Only open local scopes are
            /// searched, so a local may hide a script variable or global of the same name.
            /// </summary>
            private ScriptStatement ParseDeclaration()
            {
                Type type = ParseType(false);
                Token name = ParseName();
                if (scopes.Any(s => s.ContainsKey(name.text)))
                    throw Error(name, $"\"{name.text}\" is already declared.");
                ScriptExpression initializer = Accept("=") ? ParseExpression() : null;
                scopes[scopes.Count - 1][name.text] = type;
                return new DeclarationStatement(name.text, type, initializer);
            }

            private ScriptExpression ParseExpression() => ParseAssignment();

            /// <summary>
            /// Assignment has the lowest precedence and is right-associative. The right side is
            /// parsed by recursing here, so a = b = 1 assigns 1 to b and then to a. A compound form
            /// such as x -= 2 becomes an assignment of the binary x - 2, which reuses the same
            /// variable node for the read and the write.
            /// </summary>
            private ScriptExpression ParseAssignment()
            {
                ScriptExpression left = ParseTernary();
                if (Current.kind == TokenKind.Symbol &&
                    (Is("=") || Is("+=") || Is("-=") || Is("*=") || Is("/=") || Is("%=")))
                {
                    Token op = Next();
                    // The left side must have parsed to a plain variable. Anything else, such as a
                    // call or a sum, is rejected at the operator.
                    if (!(left is VariableExpression variable))
                        throw Error(op, "Only a variable can be assigned.");
                    ScriptExpression right = ParseAssignment();
                    if (op.text != "=")
                    {
                        right = new BinaryExpression(op.text.Substring(0, 1), left, right, op);
                    }
                    return new AssignExpression(variable, right);
                }
                return left;
            }

            /// <summary>
            /// The condition is a full binary expression. The true branch may hold any expression,
            /// including an assignment, while the false branch recurses here, so a ? b : c ? d : e
            /// groups as a ? b : (c ? d : e).
            /// </summary>
            private ScriptExpression ParseTernary()
            {
                ScriptExpression condition = ParseBinary(0);
                if (!Is("?")) return condition;
                Next();
                ScriptExpression whenTrue = ParseExpression();
                Expect(":");
                ScriptExpression whenFalse = ParseTernary();
                return new TernaryExpression(condition, whenTrue, whenFalse);
            }

            /// <summary>
            /// Binary precedence from lowest to highest. ParseBinary goes one level up for each
            /// operand.
            /// </summary>
            private static readonly string[][] Levels =
            {
                new[] { "||" }, new[] { "&&" }, new[] { "==", "!=" }, new[] { "<", ">", "<=", ">=" },
                new[] { "+", "-" }, new[] { "*", "/", "%" }
            };

            /// <summary>
            /// Parses one level by parsing its operands at the next higher level and folding them
            /// left to right. So 1 - 2 - 3 becomes (1 - 2) - 3, and 1 + 2 * 3 becomes 1 + (2 * 3).
            /// Past the last level it falls through to unary expressions.
            /// </summary>
            private ScriptExpression ParseBinary(int level)
            {
                if (level == Levels.Length) return ParseUnary();
                ScriptExpression left = ParseBinary(level + 1);
                while (Current.kind == TokenKind.Symbol && Levels[level].Contains(Current.text))
                {
                    Token op = Next();
                    ScriptExpression right = ParseBinary(level + 1);
                    left = new BinaryExpression(op.text, left, right, op);
                }
                return left;
            }

            /// <summary>
            /// Prefix - and ! recurse, so they stack, and they bind tighter than any binary
            /// operator. The lexer reads -- as one symbol, so --x is a prefix decrement, not a
            /// double negation. A postfix step applies to the primary before any prefix minus, so
            /// -x++ means -(x++).
            /// </summary>
            private ScriptExpression ParseUnary()
            {
                if (Current.kind == TokenKind.Symbol && (Is("-") || Is("!")))
                {
                    Token op = Next();
                    return new UnaryExpression(op.text, ParseUnary(), op);
                }

                if (Current.kind == TokenKind.Symbol && (Is("++") || Is("--")))
                {
                    Token op = Next();
                    if (!(ParseUnary() is VariableExpression variable)) throw Error(op, "Only a variable can be stepped.");
                    return new StepExpression(variable, op.text == "++" ? 1 : -1, true);
                }

                ScriptExpression primary = ParsePrimary();
                if (Current.kind == TokenKind.Symbol && (Is("++") || Is("--")))
                {
                    Token op = Next();
                    if (!(primary is VariableExpression variable)) throw Error(op, "Only a variable can be stepped.");
                    return new StepExpression(variable, op.text == "++" ? 1 : -1, false);
                }
                return primary;
            }

            /// <summary>
            /// Parentheses return the inner node itself, so (x) is still a variable and can be
            /// assigned or stepped. True and false become bool constants. Any other non-keyword
            /// identifier becomes a call when "(" follows and a variable otherwise. Every other
            /// token, End included, is an error.
            /// </summary>
            private ScriptExpression ParsePrimary()
            {
                Token token = Next();
                switch (token.kind)
                {
                    case TokenKind.Integer:
                    case TokenKind.Real:
                    case TokenKind.String:
                        return new ConstantExpression(token.value);
                    case TokenKind.Symbol when token.text == "(":
                        ScriptExpression inner = ParseExpression();
                        Expect(")");
                        return inner;
                    case TokenKind.Identifier when token.text == "true":
                        return new ConstantExpression(true);
                    case TokenKind.Identifier when token.text == "false":
                        return new ConstantExpression(false);
                    case TokenKind.Identifier when !Keywords.Contains(token.text):
                        if (Accept("("))
                        {
                            List<ScriptExpression> arguments = new List<ScriptExpression>();
                            if (!Is(")"))
                            {
                                do { arguments.Add(ParseExpression()); } while (Accept(","));
                            }
                            Expect(")");
                            CallExpression call = new CallExpression(token.text, arguments.ToArray(), token);
                            // Built-in calls are already bound and skip the later name and count
                            // checks.
                            if (call.builtin == null) calls.Add(call);
                            return call;
                        }
                        return ResolveVariable(token);
                    default:
                        throw Error(token, $"Unexpected {token}.");
                }
            }

            /// <summary>
            /// Local scopes win and are searched innermost first; after them come the top-level
            /// names, with Global for global or extern names and Script for the rest. Names are
            /// resolved as they are met, so a function body can use only top-level variables
            /// declared above the function.
            /// </summary>
            private VariableExpression ResolveVariable(Token name)
            {
                for (int i = scopes.Count - 1; i >= 0; i--)
                {
                    if (scopes[i].TryGetValue(name.text, out Type type))
                        return new VariableExpression(name.text, type, VariableKind.Local, name);
                }

                if (topLevelNames.TryGetValue(name.text, out Type topType))
                {
                    return new VariableExpression(name.text, topType,
                        globalNames.Contains(name.text) ? VariableKind.Global : VariableKind.Script, name);
                }

                throw Error(name, $"No variable named \"{name.text}\".");
            }
        }
    }
}
