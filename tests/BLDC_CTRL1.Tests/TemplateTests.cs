/*
 * Checks that every template MainViewModel refers to is embedded in BLDC_CTRL1.Module and holds
 * the placeholders that get filled in for it. The test reads the view model's source as text and
 * collects the pack paths it names. It then loads the module's compiled resources from the test
 * output folder and matches each path against them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace BLDC_CTRL1.Tests
{
    public class TemplateTests
    {
        [Fact]
        public void EveryTemplateThatMainViewModelNamesIsThereWithItsPlaceholders()
        {
            string root = AppContext.BaseDirectory;
            // Walks up from the test output folder until it reaches the one holding
            // BLDC_CTRL1.sln.
            while (!File.Exists(Path.Combine(root, "BLDC_CTRL1.sln")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }
            string viewModel = File.ReadAllText(Path.Combine(root, "src", "ViewModels", "MainViewModel.cs"));
            // Captures the text after each "BLDC_CTRL1.Module;component/" up to the closing quote.
            // The count of 30 distinct paths makes adding or dropping a template fail here.
            var named = Regex.Matches(viewModel, "BLDC_CTRL1\\.Module;component/([^\"]+)\"").Select(m => m.Groups[1].Value).Distinct().ToList();
            Assert.Equal(30, named.Count);

            var templates = new Dictionary<string, string>();
            Assembly module = Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, "BLDC_CTRL1.Module.dll"));
            // WPF stores these resource keys in lower case, which is why the lookup below lowers
            // each path.
            using (var reader = new ResourceReader(module.GetManifestResourceStream("BLDC_CTRL1.Module.g.resources")))
            {
                foreach (DictionaryEntry entry in reader)
                {
                    using (var text = new StreamReader((Stream)entry.Value, Encoding.UTF8))
                    {
                        templates[(string)entry.Key] = text.ReadToEnd();
                    }
                }
            }

            string[] fanPlaceholders = { "{AdcConfig}", "{FgConfig}", "{VolFlagConfig}", "{VolJudgeConfig}" };
            foreach (string path in named)
            {
                Assert.True(templates.TryGetValue(path.ToLowerInvariant(), out string template), path + " is missing");
                var expected = new List<string>();
                // Funcdef.c files need {PullConfig}. MF324_Fan.C files need the four shared
                // placeholders plus {KeyConfig} under a /KEY/ folder, or {CurveConfig} elsewhere.
                // Both suffix checks are case-sensitive.
                if (path.EndsWith("Funcdef.c"))
                {
                    expected.Add("{PullConfig}");
                }
                if (path.EndsWith("MF324_Fan.C"))
                {
                    expected.AddRange(fanPlaceholders);
                    expected.Add(path.Contains("/KEY/") ? "{KeyConfig}" : "{CurveConfig}");
                }
                foreach (string placeholder in expected)
                {
                    Assert.True(template.Contains(placeholder), path + " lacks " + placeholder);
                }
            }
        }
    }
}
