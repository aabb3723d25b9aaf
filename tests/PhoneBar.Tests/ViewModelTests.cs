/*
 * Tests the queue filter reset and the two-factor code command of their view models.
 */
using PhoneBar.GUI.GUIModels;
using Xunit;

namespace PhoneBar.Tests
{
    public class ViewModelTests
    {
        [Fact]
        public void ResetFilterClearsTheNameThenFiltersAgain()
        {
            var filter = new QueueStatusFilterModel { Name = "sales" };
            string nameWhenFiltered = null;
            bool reset = false;
            filter.OnResetFilter += (s, e) => reset = true;
            filter.OnExecuteFilter += (s, f) => nameWhenFiltered = f.Name;

            // Reset raises OnResetFilter and filters again, by which time Name is already the
            // empty string.
            filter.ResetFilterCommand.Execute(null);

            Assert.True(reset);
            Assert.Equal(string.Empty, nameWhenFiltered);
        }

        [Fact]
        public void VerifyCodeIsEnabledOnlyForSixCharacters()
        {
            var twoFa = new TwoFaModel();
            int changes = 0;
            twoFa.VerifyCodeCommand.CanExecuteChanged += (s, e) => changes++;

            // The command is off when empty and at five characters and on at six;
            // CanExecuteChanged fires once per MfaCode change, two in all.
            Assert.False(twoFa.VerifyCodeCommand.CanExecute(null));
            twoFa.MfaCode = "12345";
            Assert.False(twoFa.VerifyCodeCommand.CanExecute(null));
            twoFa.MfaCode = "123456";
            Assert.True(twoFa.VerifyCodeCommand.CanExecute(null));
            Assert.Equal(2, changes);
        }
    }
}
