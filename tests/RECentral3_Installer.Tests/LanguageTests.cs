using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace RECentral3_Installer.Tests
{
    public class LanguageTests
    {
        /// <summary>
        /// LoadNewLanguage stops at the first missing key (string.Format throws) and leaves every
        /// later label blank, so en-US must hold every key the code and the window look up, with
        /// {0} wherever the code formats the version into the text.
        /// </summary>
        [Fact]
        public void EnglishDictionaryHoldsEveryKeyTheWizardLooksUp()
        {
            var strRoot = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(strRoot, "src", "RECentral3_Installer.csproj")))
                strRoot = Path.GetDirectoryName(strRoot.TrimEnd(Path.DirectorySeparatorChar));
            var strSrc = Path.Combine(strRoot, "src");
            XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
            var strings = XDocument.Load(Path.Combine(strSrc, "Resource", "Language", "en-US.xaml")).Root.Elements()
                .ToDictionary(e => (string)e.Attribute(x + "Key"), e => e.Value);
            var strCode = string.Concat(new[] { "View/MainWindow.xaml.cs", "View/MainWindow.xaml", "TOOL/Tool.cs", "TOOL/CommandThread.cs" }
                .Select(f => File.ReadAllText(Path.Combine(strSrc, f))));

            var keys = Regex.Matches(strCode, @"(?:""|DynamicResource )(LAB_\w+)")
                .Cast<Match>().Select(m => m.Groups[1].Value).Distinct().ToList();
            Assert.Contains("LAB_MSG_INSTALL_AP_RUNNING", keys);
            Assert.DoesNotContain(keys, k => !strings.ContainsKey(k));

            var formatted = Regex.Matches(strCode, @"string\.Format\(TryFindResource\(""(LAB_\w+)""\) as string, ""3""\)")
                .Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            Assert.Contains("LAB_LAUNCH_AP", formatted);
            Assert.DoesNotContain(formatted, k => !strings[k].Contains("{0}"));
        }
    }
}
