using System;
using System.Configuration;

namespace DordeVik.Helpers;

/// <summary>
///     Provides utility methods for working with configuration files and their collections.
///     This class offers convenient static methods for loading configuration files and
///     parsing values from KeyValueConfigurationCollection with proper type safety and
///     default value handling.
/// </summary>
public class ConfigurationHelper
{
    /// <summary>
    ///     Loads a configuration file from the specified path.
    /// </summary>
    /// <param name="configFilePath">The full path to the configuration file.</param>
    /// <returns>The loaded Configuration object containing all sections and settings.</returns>    
    public static Configuration GetConfiguration(string configFilePath)
    {
        return ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap {ExeConfigFilename = configFilePath}, ConfigurationUserLevel.None);
    }

    /// <summary>
    /// Retrieves an enum value from a configuration collection with a default fallback.
    /// Safely parses string values into the specified enum type.
    /// </summary>
    /// <typeparam name="T">The enum type to parse. Must be a value type that implements IConvertible.</typeparam>
    /// <param name="collection">The configuration collection to read from.</param>
    /// <param name="key">The key to look up in the configuration collection.</param>
    /// <param name="defaultValue">The value to return if parsing fails or key doesn't exist.</param>
    /// <returns>The parsed enum value or the default value if parsing fails.</returns>
    /// <exception cref="ArgumentException">Thrown when T is not an enum type.</exception>
    /// <example>
    /// <code>
    /// public enum LogLevel { Debug, Info, Warning, Error }
    /// // Configuration: Logging_LogLevel=Debug
    /// var level = ConfigurationHelper.GetEnum(collection, "Logging_LogLevel", LogLevel.Info);
    /// // level = LogLevel.Debug
    /// </code>
    /// </example>
    public static T GetEnum<T>(KeyValueConfigurationCollection collection, string key, T defaultValue) where T : struct, IConvertible
    {
        // Validate that T is actually an enumeration type before attempting to parse
        if (!typeof(T).IsEnum)
        {
            // This is checked at run time because the struct, IConvertible constraint also admits
            // int and other primitives.
            throw new ArgumentException("T must be an enumerated type");
        }
        
        // Attempt to parse the string value into the specified enum type
        // Enum.TryParse handles case-insensitive matching and returns false if parsing fails
        if (!Enum.TryParse(collection[key]?.Value, true, out T enumValue))
        {
            return defaultValue;  // Parsing failed - return default value
        }
        // Numeric text also parses. For example, "7" yields (T)7 even when no member has that
        // value, and a comma list such as "Debug, Info" combines the members.
        return enumValue;    // Parsing succeeded - return parsed enum value
    }

    /// <summary>
    /// Retrieves a string value from a configuration collection with a default fallback.
    /// Uses the null-coalescing operator for clean default value handling.
    /// </summary>
    /// <param name="collection">The configuration collection to read from.</param>
    /// <param name="key">The key to look up in the configuration collection.</param>
    /// <param name="defaultValue">The value to return if the key doesn't exist or value is null.</param>
    /// <returns>The configuration string value or the default string value.</returns>
    /// <example>
    /// <code>
    /// // Configuration: ApiSettings_BaseUrl=https://api.example.com
    /// var url = ConfigurationHelper.GetString(collection, "ApiSettings_BaseUrl", "https://localhost:5000");
    /// // url = "https://api.example.com"
    /// 
    /// var timeout = ConfigurationHelper.GetString(collection, "ApiSettings_Timeout", "30");
    /// // timeout = "30" (default since key doesn't exist)
    /// </code>
    /// </example>
    public static string GetString(KeyValueConfigurationCollection collection, string key, string defaultValue)
    {
        // Only a missing key or a null value falls back to the default. An empty value is returned
        // as it is.
        return collection[key]?.Value ?? defaultValue;
    }

    /// <summary>
    /// Retrieves an integer value from a configuration collection with a default fallback.
    /// Safely parses string values to integers with proper error handling.
    /// </summary>
    /// <param name="collection">The configuration collection to read from.</param>
    /// <param name="key">The key to look up in the configuration collection.</param>
    /// <param name="defaultValue">The value to return if parsing fails or key doesn't exist.</param>
    /// <returns>The parsed integer value or the default value if parsing fails.</returns>
    public static int GetInt(KeyValueConfigurationCollection collection, string key, int defaultValue)
    {
        // Attempt to parse the string value as an integer
        // int.TryParse provides safe parsing with boolean success indication
        if (!int.TryParse(collection[key]?.Value, out int value))
        {
            // Parsing uses the current culture and allows a sign and surrounding white space.
            // "2147483648", "1.5" and an empty value all give the default.
            return defaultValue;  // Parsing failed or key doesn't exist - return default
        }
        return value;         // Parsing succeeded - return parsed integer value
    }

    /// <summary>
    /// Retrieves a boolean value from a configuration collection with a default fallback.
    /// Safely parses string values to boolean with proper error handling.
    /// </summary>
    /// <param name="collection">The configuration collection to read from.</param>
    /// <param name="key">The key to look up in the configuration collection.</param>
    /// <param name="defaultValue">The value to return if parsing fails or key doesn't exist.</param>
    /// <returns>The parsed boolean value or the default value if parsing fails.</returns>
    /// <remarks>
    /// Only "true" and "false" are accepted, case-insensitively and ignoring surrounding white space.
    /// Any other value results in the default value.
    /// </remarks>
    public static bool GetBool(KeyValueConfigurationCollection collection, string key, bool defaultValue)
    {
        // Attempt to parse the string value as a boolean
        // bool.TryParse supports "true"/"false"
        if (!bool.TryParse(collection[key]?.Value, out bool value))
        {
            // " TRUE " gives true. "1", "yes" and an empty value give the default.
            return defaultValue; // Parsing failed or key doesn't exist - return default  
        }
        return value;        // Parsing succeeded - return parsed boolean value
    }
}
