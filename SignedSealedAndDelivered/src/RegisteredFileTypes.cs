using Microsoft.Win32;
using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace SignedSealedAndDelivered
{
    public class RegisteredFileTypes
    {
        [DllImport("shell32.dll", EntryPoint = "ExtractIconA", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
        public static extern IntPtr ExtractIcon(int hInst, string lpszExeFileName, int nIconIndex);

        /// <summary>
        /// Maps each extension with its leading dot, such as ".txt", to the default value of its
        /// ProgID's DefaultIcon key with the quotes removed. Registry exceptions are rethrown to
        /// the caller.
        /// </summary>
        public Hashtable GetFileTypeAndIcon()
        {
            try
            {
                // The classes root has all our types, e.g. ".txt"
                RegistryKey regKey = Registry.ClassesRoot;
                string[] subKeys = regKey.GetSubKeyNames();

                // Will store the icons and paths in a custom hash
                Hashtable myHash = new Hashtable();

                foreach (string key in subKeys)
                {
                    if (!string.IsNullOrEmpty(key))
                    {
                        // We only want extensions, get rid of stuff like "CLSID", "Folder" etc.
                        int pos = key.IndexOf(".");
                        // Only subkey names that start with a dot are kept.
                        if (pos == 0)
                        {
                            // Get the icon path and file name e.g. "txtfile"
                            RegistryKey typeKey = regKey.OpenSubKey(key);

                            if (typeKey != null)
                            {
                                // The empty name reads the key's default value, which is the
                                // ProgID such as "txtfile".
                                object value = typeKey.GetValue("");
                                if (value != null)
                                {
                                    // Get the default icon value e.g txtfile\\DefaultIcon
                                    string strDefaultIcon = value.ToString() + "\\DefaultIcon";
                                    // The ProgID's DefaultIcon key is also looked up under the
                                    // classes root.
                                    RegistryKey typeIconKey = regKey.OpenSubKey(strDefaultIcon);

                                    if (typeIconKey != null)
                                    {
                                        object valueIcon = typeIconKey.GetValue("");
                                        if (valueIcon != null)
                                        {
                                            // Quotes are stripped, but any ",index" suffix stays
                                            // in the stored string.
                                            string strIconPath = valueIcon.ToString().Replace("\"", "");

                                            // Let's make our type and icon hash
                                            myHash.Add(key, strIconPath);
                                        }

                                        typeIconKey.Close();
                                    }
                                }

                                typeKey.Close();
                            }
                        }
                    }
                }

                regKey.Close();

                return myHash;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
