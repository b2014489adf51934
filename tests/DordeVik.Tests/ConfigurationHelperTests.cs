/*
 * Checks ConfigurationHelper against an appSettings file written for each call. It covers typed
 * reads of strings, integers, booleans and enums, the fallback to the given default for missing
 * keys and unparsable values, and GetEnum refusing a type that is no enum.
 */
using System;
using System.Configuration;
using System.IO;
using DordeVik.Helpers;
using Xunit;

namespace DordeVik.Tests;

public class ConfigurationHelperTests
{
    private enum Level { Debug, Info, Warning }

    /// <summary>
    ///     Writes an appSettings file to a temporary folder and loads it through ConfigurationHelper.
    /// </summary>
    private static KeyValueConfigurationCollection LoadSettings()
    {
        // A new Guid per call gives each load its own file, so tests running side by side never
        // share one.
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");
        File.WriteAllText(path, @"<?xml version=""1.0"" encoding=""utf-8""?>
<configuration>
  <appSettings>
    <add key=""Name"" value=""Drawing"" />
    <add key=""Port"" value=""8080"" />
    <add key=""Enabled"" value=""true"" />
    <add key=""Level"" value=""warning"" />
    <add key=""Broken"" value=""x1"" />
  </appSettings>
</configuration>");
        return ConfigurationHelper.GetConfiguration(path).AppSettings.Settings;
    }

    [Fact]
    public void Reads_typed_settings_from_a_config_file()
    {
        KeyValueConfigurationCollection settings = LoadSettings();

        Assert.Equal("Drawing", ConfigurationHelper.GetString(settings, "Name", "none"));
        Assert.Equal(8080, ConfigurationHelper.GetInt(settings, "Port", 1));
        Assert.True(ConfigurationHelper.GetBool(settings, "Enabled", false));
        // The stored value is lower-case warning, so enum parsing must ignore case to give
        // Level.Warning.
        Assert.Equal(Level.Warning, ConfigurationHelper.GetEnum(settings, "Level", Level.Info));
    }

    [Fact]
    public void Missing_keys_and_unparsable_values_give_the_default()
    {
        KeyValueConfigurationCollection settings = LoadSettings();

        Assert.Equal("none", ConfigurationHelper.GetString(settings, "Missing", "none"));
        Assert.Equal(1, ConfigurationHelper.GetInt(settings, "Missing", 1));
        // Broken holds x1, which fits none of int, bool or Level, so each read returns its
        // default.
        Assert.Equal(1, ConfigurationHelper.GetInt(settings, "Broken", 1));
        Assert.True(ConfigurationHelper.GetBool(settings, "Broken", true));
        Assert.Equal(Level.Info, ConfigurationHelper.GetEnum(settings, "Broken", Level.Info));
        Assert.Equal(Level.Info, ConfigurationHelper.GetEnum(settings, "Missing", Level.Info));
    }

    [Fact]
    public void GetEnum_refuses_a_type_that_is_no_enum()
    {
        // The default 0 makes the type argument int, which is no enum.
        Assert.Throws<ArgumentException>(() => ConfigurationHelper.GetEnum(LoadSettings(), "Port", 0));
    }
}
