// A stand-in for the model editor that hosts the documentation plug-in (002): the editor's user
// settings, kept in an XML file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Modlr.Logic
{
  public static class ModlrSettings
  {
    static readonly Dictionary<string, string> c_Settings = new Dictionary<string, string>();

    public static string SettingsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ModlrSettings.xml");

    public static void SetSetting(string key, string value) { c_Settings[key] = value; }

    public static string GetSetting(string key)
    {
      string value;
      return c_Settings.TryGetValue(key, out value) ? value : null;
    }

    public static void SaveSettings()
    {
      new XElement("settings", c_Settings.Select(s => new XElement("setting", new XAttribute("key", s.Key), s.Value))).Save(SettingsFile);
    }
  }
}
