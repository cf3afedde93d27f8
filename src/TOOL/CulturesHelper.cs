using System;
using System.Globalization;
using System.Windows;

namespace RECentral3_Installer.TOOL
{
    /// <summary>
    /// Gives the window the LAB_ strings of the user's language, or the English ones where the
    /// language has no dictionary.
    /// </summary>
    public class CulturesHelper
    {
        public CulturesHelper(Window window)
        {
            var dictionary = LoadDictionary(CultureInfo.CurrentUICulture.Name) ?? LoadDictionary("en-US");
            if (dictionary != null)
                window.Resources.MergedDictionaries.Add(dictionary);
        }

        private static ResourceDictionary LoadDictionary(string strCulture)
        {
            try
            {
                return new ResourceDictionary
                {
                    Source = new Uri($"pack://application:,,,/RECentral3_Installer;component/Resource/Language/{strCulture}.xaml")
                };
            }
            catch (Exception)
            {
            }
            return null;
        }
    }
}
