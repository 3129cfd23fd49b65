using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ILStandardLIB
{
    // the program's texts (Resources/Strings.txt, "id=text" lines), data files and images
    public class RsrcManager
    {
        readonly Dictionary<string, string> m_Strings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public RsrcManager()
        {
            foreach (string line in GetTextRsrc("Resources.Strings.txt").Split('\n'))
                if (line.IndexOf('=') > 0)
                    m_Strings[line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
        }

        public string GetTextRsrc(string name)
        {
            using (StreamReader reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("drameNex." + name)))
                return reader.ReadToEnd();
        }

        // the text of id, or id itself when there is none
        public string GetStrRsrc(string id)
        {
            string text;
            return m_Strings.TryGetValue(id, out text) ? text : id;
        }

        public string rsrcGetMessage(string id)
        {
            return GetStrRsrc(id);
        }

        // the text of key in a resource set, or null
        public string rsrcGet(string rsrcSetName, string key)
        {
            string text;
            return m_Strings.TryGetValue(rsrcSetName + "." + key, out text) ? text : null;
        }

        // images by name; the program ships no art, so each is a blank placeholder
        public void LoadImages(ImageList images, string names)
        {
            foreach (string name in names.Split(';'))
                images.Images.Add(name, new Bitmap(images.ImageSize.Width, images.ImageSize.Height));
        }
    }

    public static class ilStandardLIB
    {
        public static RsrcManager RsrcMngr = new RsrcManager();

        public static string RegKey(string root)
        {
            return @"Software\drameNex\" + root;
        }

        // the key of a control's settings: by its own and its parent's name
        public static string CtrlRegKey(this Control ctrl, string root)
        {
            return RegKey(root) + "\\" + (ctrl.Parent == null ? "" : ctrl.Parent.Name + "\\") + ctrl.Name;
        }

        public static object ReadSetting(string key, string valueName, object defValue, RegistryValueKind kind)
        {
            using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(key))
                return regKey == null ? defValue : regKey.GetValue(valueName, defValue);
        }

        public static void SaveSetting(string key, string valueName, object value, RegistryValueKind kind)
        {
            using (RegistryKey regKey = Registry.CurrentUser.CreateSubKey(key))
                regKey.SetValue(valueName, value, kind);
        }

        // the text of s before token; s keeps what follows the token
        public static string StrUpToToken(ref string s, string token)
        {
            int i = s.IndexOf(token);
            string res = i < 0 ? s : s.Substring(0, i);
            s = i < 0 ? "" : s.Substring(i + token.Length);
            return res;
        }
    }
}
