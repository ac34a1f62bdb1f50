// Replacement for the Dialogue System's Lua layer (PixelCrushers.DialogueSystem): Lua (registered C# functions,
// Lua.Result), DialogueLua (an in-memory variable table) and SymbolExtensions.GetMethodInfo.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

namespace PixelCrushers.DialogueSystem
{
    /// <summary>
    /// Keeps Lua values, registered functions and the variable table in memory without running any
    /// Lua. Result wraps nil, a number, a boolean or a string and converts it when read.
    /// RegisterFunction files a method by name, and CallFunction invokes it with text arguments
    /// converted to the parameter types, passing the return value through DialogueLua.ToLuaValue.
    /// DialogueLua stores variables in a dictionary with numbers normalized to double, and writes
    /// them to or reads them back from a line-based save string. SymbolExtensions takes the
    /// MethodInfo out of a call lambda after removing any conversions around it.
    /// </summary>
    public static class Lua
    {
        /// <summary>A Lua value: nil, a number (double), a boolean or a string.</summary>
        public struct Result
        {
            private readonly object m_value;

            public Result(object value)
            {
                m_value = value;
            }

            public string AsString
            {
                get
                {
                    if (m_value == null) return string.Empty;
                    if (m_value is bool) return (bool)m_value ? "true" : "false";
                    if (m_value is double) return ((double)m_value).ToString(CultureInfo.InvariantCulture);
                    return m_value.ToString();
                }
            }

            internal double AsDouble
            {
                get
                {
                    if (m_value is double) return (double)m_value;
                    if (m_value is bool) return (bool)m_value ? 1 : 0;
                    double d;
                    if (m_value is string && double.TryParse((string)m_value, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
                    return 0;
                }
            }

            public int AsInt { get { return (int)AsDouble; } }

            public float AsFloat { get { return (float)AsDouble; } }

            public bool AsBool
            {
                get
                {
                    if (m_value is bool) return (bool)m_value;
                    if (m_value is string) return string.Equals((string)m_value, "true", StringComparison.OrdinalIgnoreCase);
                    return false;
                }
            }
        }

        private class RegisteredFunction
        {
            public object target;
            public MethodInfo method;
        }

        private static readonly Dictionary<string, RegisteredFunction> m_functions = new Dictionary<string, RegisteredFunction>();

        /// <summary>Registers a C# method (on target, or static) under a Lua function name.</summary>
        public static void RegisterFunction(string functionName, object target, MethodInfo method)
        {
            // Unlike the Dialogue System, whose RegisterFunction makes the method callable from
            // Lua code run by its interpreter, this one only stores the method for CallFunction. A
            // name registered twice keeps the later method.
            if (string.IsNullOrEmpty(functionName) || method == null) return;
            m_functions[functionName] = new RegisteredFunction { target = target, method = method };
        }

        internal static bool IsRegistered(string functionName)
        {
            return functionName != null && m_functions.ContainsKey(functionName);
        }

        /// <summary>Calls a registered function with text arguments converted to its parameter types.</summary>
        internal static Result CallFunction(string functionName, string[] args)
        {
            RegisteredFunction function;
            if (!m_functions.TryGetValue(functionName, out function)) return new Result(null);
            ParameterInfo[] parameters = function.method.GetParameters();
            var values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                string arg = (args != null && i < args.Length) ? args[i] : null;
                values[i] = ConvertArgument(arg, parameters[i]);
            }
            object target = function.method.IsStatic ? null : function.target;
            return new Result(DialogueLua.ToLuaValue(function.method.Invoke(target, values)));
        }

        private static object ConvertArgument(string arg, ParameterInfo parameter)
        {
            Type type = parameter.ParameterType;
            if (arg == null)
            {
                if (parameter.HasDefaultValue) return parameter.DefaultValue;
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (arg.Length >= 2 && (arg[0] == '"' || arg[0] == '\'') && arg[arg.Length - 1] == arg[0])
            {
                arg = arg.Substring(1, arg.Length - 2);
            }
            if (type == typeof(string) || type == typeof(object)) return arg;
            if (type == typeof(bool)) return string.Equals(arg, "true", StringComparison.OrdinalIgnoreCase);
            if (type.IsEnum) return Enum.Parse(type, arg, true);
            return Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>The Dialogue System's variable table ("Variable[...]" in Lua), kept in memory.</summary>
    public static class DialogueLua
    {
        private static readonly Dictionary<string, object> m_variables = new Dictionary<string, object>();

        /// <summary>Sets a variable; numbers are stored as Lua numbers (double), null removes it.</summary>
        public static void SetVariable(string variable, object value)
        {
            if (variable == null) return;
            object luaValue = ToLuaValue(value);
            if (luaValue == null) m_variables.Remove(variable);
            else m_variables[variable] = luaValue;
        }

        public static Lua.Result GetVariable(string variable)
        {
            object value;
            if (variable != null && m_variables.TryGetValue(variable, out value)) return new Lua.Result(value);
            return new Lua.Result(null);
        }

        internal static object ToLuaValue(object value)
        {
            if (value == null || value is bool || value is string || value is double) return value;
            if (value is Enum) return Convert.ToDouble(Convert.ToInt64(value));
            if (value is IConvertible)
            {
                try
                {
                    return Convert.ToDouble(value, CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    return value.ToString();
                }
            }
            return value.ToString();
        }

        /// <summary>Forgets every variable (the database is reset to an empty table).</summary>
        internal static void ResetVariables()
        {
            m_variables.Clear();
        }

        // Save format: one line per variable, "name\x1Ftype\x1Fvalue" with type b, n or s; \, newline and \x1F escaped.
        internal static string RecordVariables()
        {
            var sb = new StringBuilder();
            foreach (var pair in m_variables)
            {
                string type;
                string text;
                if (pair.Value is bool)
                {
                    type = "b";
                    text = (bool)pair.Value ? "true" : "false";
                }
                else if (pair.Value is double)
                {
                    type = "n";
                    text = ((double)pair.Value).ToString("R", CultureInfo.InvariantCulture);
                }
                else
                {
                    type = "s";
                    text = pair.Value.ToString();
                }
                sb.Append(Escape(pair.Key)).Append('\x1F').Append(type).Append('\x1F').Append(Escape(text)).Append('\n');
            }
            return sb.ToString();
        }

        internal static void ApplyVariables(string data)
        {
            m_variables.Clear();
            foreach (string line in data.Split('\n'))
            {
                string[] parts = line.Split('\x1F');
                if (parts.Length != 3) continue;
                string name = Unescape(parts[0]);
                string text = Unescape(parts[2]);
                if (parts[1] == "b") m_variables[name] = text == "true";
                else if (parts[1] == "n") m_variables[name] = double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
                else m_variables[name] = text;
            }
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\x1F", "\\u");
        }

        private static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 'n' ? '\n' : c == 'u' ? '\x1F' : c);
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }
    }

    /// <summary>Gets the MethodInfo of the method called in a lambda, e.g. GetMethodInfo(() => AddItem("")).</summary>
    public static class SymbolExtensions
    {
        public static MethodInfo GetMethodInfo(Expression<Action> expression)
        {
            return GetMethodInfo((LambdaExpression)expression);
        }

        public static MethodInfo GetMethodInfo<T>(Expression<Func<T>> expression)
        {
            return GetMethodInfo((LambdaExpression)expression);
        }

        private static MethodInfo GetMethodInfo(LambdaExpression expression)
        {
            Expression body = expression.Body;
            while (body is UnaryExpression)
            {
                body = ((UnaryExpression)body).Operand;
            }
            var call = body as MethodCallExpression;
            if (call == null) throw new ArgumentException("Invalid Expression. Expression should consist of a Method call only.");
            return call.Method;
        }
    }
}
