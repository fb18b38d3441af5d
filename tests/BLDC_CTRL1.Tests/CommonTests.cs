/*
 * Exercises the shared helpers against real files in a fresh temporary folder: IniFiles reading
 * and writing, InitializeConfig saving the project path, and CommonProxy proposing an unused
 * project name. xUnit builds a new CommonTests for each test, so each test gets its own folder.
 * The constructor creates that folder and Dispose deletes it recursively.
 */
using System;
using System.IO;
using BLDC_CTRL1.Common;
using Xunit;

namespace BLDC_CTRL1.Tests
{
    public class CommonTests : IDisposable
    {
        /// <summary>
        /// The random suffix keeps parallel or leftover runs from sharing a folder.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "bldc_tests_" + Guid.NewGuid().ToString("N"));

        public CommonTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void IniValueIsWrittenReplacedAndKeptApartFromOtherSections()
        {
            var ini = new IniFiles(Path.Combine(dir, "p.ini"));
            ini.IniWriteValue("Config", "PWMFrequency", "20000");
            ini.IniWriteValue("Project", "Name", "Fan");
            ini.IniWriteValue("Config", "MotorPoles", "4");
            // Writing an existing key a second time must replace its value in place, so the file
            // is expected to hold a single PWMFrequency line afterwards.
            ini.IniWriteValue("Config", "PWMFrequency", "16000");

            Assert.Equal("16000", ini.IniReadValue("Config", "PWMFrequency"));
            Assert.Equal("4", ini.IniReadValue("Config", "MotorPoles"));
            Assert.Equal("Fan", ini.IniReadValue("Project", "Name"));
            Assert.Single(File.ReadAllLines(Path.Combine(dir, "p.ini")), l => l.StartsWith("PWMFrequency="));
        }

        [Fact]
        public void MissingIniFileSectionOrKeyReadsEmpty()
        {
            var missing = new IniFiles(Path.Combine(dir, "none.ini"));
            // A file that was never written reads as an empty string rather than failing.
            Assert.Equal("", missing.IniReadValue("Summary", "ProgramType"));

            var ini = new IniFiles(Path.Combine(dir, "p.ini"));
            ini.IniWriteValue("Summary", "ProgramType", "Examples");
            // A key set only under Summary must not leak into Config, and a missing key in an
            // existing section also reads as empty.
            Assert.Equal("", ini.IniReadValue("Config", "ProgramType"));
            Assert.Equal("", ini.IniReadValue("Summary", "Version"));
        }

        [Fact]
        public void SavedProjectPathComesBack()
        {
            var config = new InitializeConfig();
            string before = config.GetProjectPath();
            // The path outlives the instance, as the fresh InitializeConfig shows, so the old
            // value is restored in finally even when the assertion fails.
            try
            {
                config.SetProjectPath(dir);
                Assert.Equal(dir, new InitializeConfig().GetProjectPath());
            }
            finally
            {
                config.SetProjectPath(before);
            }
        }

        [Fact]
        public void ProjectNameSkipsNamesWhoseFolderExists()
        {
            var proxy = new CommonProxy();
            string first = proxy.GetProjectName(dir);
            // Once a folder with the first proposed name exists, the next call must propose a
            // different name whose folder does not exist.
            Directory.CreateDirectory(Path.Combine(dir, first));

            string second = proxy.GetProjectName(dir);

            Assert.NotEqual(first, second);
            Assert.False(Directory.Exists(Path.Combine(dir, second)));
        }
    }
}
