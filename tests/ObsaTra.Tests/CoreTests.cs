/*
 * Tests the pause/cancel token, Fun's encryption and string cleaning, the machine id and
 * single-instance check, and the settings' defaults and password storage. The settings test reads
 * the program's own source files, collects every name used as Properties["Name"].DefaultValue, and
 * requires each one to have a default in Settings.Default. Some tests change process-wide state,
 * such as Settings.Default and the single-instance check.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ObsaTra.Properties;
using Xunit;

namespace ObsaTra.Tests
{
    public class PauseOrCancelTests
    {
        [Fact]
        public async Task PausedTokenWaitsUntilResume()
        {
            var source = new PauseOrCancelTokenSource();
            // Pausing first makes PauseIfRequested return a task that stays pending; the 50 ms
            // delay gives it time to finish if it were not really waiting.
            source.Pause();
            Task wait = source.Token.PauseIfRequested();
            await Task.Delay(50);
            Assert.False(wait.IsCompleted);

            // Only Resume completes the pending wait, so without it the await below would never
            // return.
            source.Resume();
            await wait;
            Assert.False(source.IsPaused());
        }

        [Fact]
        public async Task CancelIsSeenBeforeWaiting()
        {
            var source = new PauseOrCancelTokenSource();
            PauseOrCancelToken token = source.Token;
            source.Pause();
            source.Cancel();

            // CancelIfRequested is checked with the synchronous Assert.Throws, so the exception
            // must come from the call itself.
            Assert.Throws<OperationCanceledException>(() => token.CancelIfRequested());
            // Paused and cancelled: PauseOrCancel throws at once instead of waiting for a resume.
            await Assert.ThrowsAsync<OperationCanceledException>(() => token.PauseOrCancel());
        }
    }

    public class FunTests
    {
        [Fact]
        public void EncryptGivesTheSameCipherTextAndNeverThePlainText()
        {
            string first = Fun.Encrypt("Secret#Pass1", true);

            // The same input twice must give the same cipher text, and a one-character change in
            // the input must change it.
            Assert.Equal(first, Fun.Encrypt("Secret#Pass1", true));
            Assert.DoesNotContain("Secret", first);
            Assert.NotEqual(first, Fun.Encrypt("Secret#Pass2", true));
        }

        [Fact]
        public void CleanStringKeepsTheKeyAsTyped()
        {
            // The leading space, the space before "-EF", the tab and CR/LF are all removed, while
            // case and hyphens stay, giving "ABCD-1234-EF".
            Assert.Equal("ABCD-1234-EF", Fun.CleanString(" ABCD-1234 -EF\t\r\n"));
        }
    }

    public class MachineTests
    {
        [Fact]
        public void GenerateUIDIsTheSameOnEveryCallForOneApp()
        {
            // The id depends on the app code: the same code gives the same id, and another code
            // gives a different one.
            string id = HardwareInfo.GenerateUID(AppsVariables.App_Code);

            Assert.Equal(id, HardwareInfo.GenerateUID(AppsVariables.App_Code));
            Assert.NotEqual(id, HardwareInfo.GenerateUID("OTHER_APP"));
        }

        [Fact]
        public void SecondInstanceIsRefusedWhileTheFirstRuns()
        {
            // The result of this first call is ignored; the test only requires that a later call
            // in the same process reports an instance already running.
            SingleAppInstanceChecker.IsNotRunning();

            Assert.False(SingleAppInstanceChecker.IsNotRunning());
        }
    }

    public class SettingsTests
    {
        /// <summary>
        /// Every setting the program falls back to through Properties["Name"].DefaultValue.
        /// </summary>
        [Fact]
        public void EverySettingLookedUpByDefaultValueHasOne()
        {
            string source = FindSourceFolder();
            // The regex captures the word characters between the quotes, so
            // Properties["Theme"].DefaultValue yields Theme; Distinct removes names found in more
            // than one file.
            var names = Directory.GetFiles(source, "*.cs", SearchOption.AllDirectories)
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), "Properties\\[\"(\\w+)\"\\]\\.DefaultValue").Cast<Match>())
                .Select(m => m.Groups[1].Value)
                .Distinct()
                .ToList();

            // Without this check, a scan that finds nothing would let the loop pass with nothing
            // tested.
            Assert.NotEmpty(names);
            foreach (string name in names)
            {
                // With ?., an unknown setting name fails with this message instead of throwing.
                Assert.True(Settings.Default.Properties[name]?.DefaultValue != null, name + " has no default");
            }
        }

        /// <summary>
        /// Signup and sign-in keep the password in the settings file; it is stored protected.
        /// </summary>
        [Fact]
        public void PasswordIsNotStoredAsPlainText()
        {
            // The value is set through the typed property; the raw indexer read shows the stored
            // form, while the getter must return the original text.
            Settings.Default.Password = "Secret#Pass1";

            Assert.DoesNotContain("Secret", (string)Settings.Default["Password"]);
            Assert.Equal("Secret#Pass1", Settings.Default.Password);
        }

        private static string FindSourceFolder()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the test output folder to the first ancestor that contains
            // src/ObsaTra.
            while (!Directory.Exists(Path.Combine(dir.FullName, "src", "ObsaTra")))
            {
                dir = dir.Parent;
            }
            return Path.Combine(dir.FullName, "src", "ObsaTra");
        }
    }
}
