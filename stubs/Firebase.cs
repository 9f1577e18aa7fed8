// Stand-in for the Firebase SDK: Remote Config (old static API; defaults from the game, overridden by the key=value file of env REMOTE_CONFIG_FILE) and Analytics (events logged).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Firebase.RemoteConfig
{
    public class ConfigValue
    {
        readonly string strValue;

        public ConfigValue(string value) { strValue = value; }

        public string StringValue { get { return strValue ?? string.Empty; } }

        public double DoubleValue
        {
            get
            {
                double dValue;
                return double.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out dValue) ? dValue : 0;
            }
        }

        public long LongValue { get { return (long)DoubleValue; } }

        public bool BooleanValue
        {
            get
            {
                bool bValue;
                return bool.TryParse(strValue, out bValue) ? bValue : DoubleValue != 0;
            }
        }
    }

    public static class FirebaseRemoteConfig
    {
        static readonly Dictionary<string, string> dictDefaults = new Dictionary<string, string>();

        public static void SetDefaults(IDictionary<string, object> defaults)
        {
            foreach (KeyValuePair<string, object> pair in defaults)
            {
                dictDefaults[pair.Key] = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
            }
        }

        public static ConfigValue GetValue(string key)
        {
            return GetValue(key, null);
        }

        // The namespace is ignored: the game keeps all its keys in the default one.
        public static ConfigValue GetValue(string key, string ns)
        {
            string strValue;
            // The file is read again on every call, so edits take effect at once; real Remote
            // Config changes values only after a fetch and an activate.
            string strFile = Environment.GetEnvironmentVariable("REMOTE_CONFIG_FILE");
            if (!string.IsNullOrEmpty(strFile) && File.Exists(strFile))
            {
                foreach (string strLine in File.ReadAllLines(strFile))
                {
                    int nEq = strLine.IndexOf('=');
                    if (nEq > 0 && !strLine.TrimStart().StartsWith("#") && strLine.Substring(0, nEq).Trim() == key)
                    {
                        return new ConfigValue(strLine.Substring(nEq + 1).Trim());
                    }
                }
            }
            dictDefaults.TryGetValue(key, out strValue);
            return new ConfigValue(strValue);
        }
    }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        public readonly string Name;
        public readonly object Value;

        public Parameter(string name, string value) { Name = name; Value = value; }
        public Parameter(string name, long value) { Name = name; Value = value; }
        public Parameter(string name, double value) { Name = name; Value = value; }
    }

    public static class FirebaseAnalytics
    {
        // Every event logged, as "name key=value ...", for tests to read.
        public static readonly List<string> LoggedEvents = new List<string>();

        public static void LogEvent(string name)
        {
            LogEvent(name, new Parameter[0]);
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        public static void LogEvent(string name, string parameterName, long parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        public static void LogEvent(string name, string parameterName, double parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            // Events stay only in memory and on standard error; real Analytics uploads them to
            // Firebase.
            string strEvent = name + string.Concat(parameters.Select(p => " " + p.Name + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
            LoggedEvents.Add(strEvent);
            Console.Error.WriteLine("[Analytics] " + strEvent);
        }
    }
}
