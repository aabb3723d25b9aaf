/*
 * A WPF validation rule that accepts a password only if it matches a strength pattern, and
 * otherwise returns the failure text for the binding.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace PhoneBar.GUI.Validations
{
    public class SecurePasswordRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            try
            {
                // A non-string value becomes null here, which makes IsMatch throw and sends
                // control to the catch branch.
                string password = (value ?? "") as string;
                // The lookaheads require a digit, a lowercase letter, an uppercase letter and one
                // listed symbol. The whole string must be eight or more allowed characters, so
                // "Abcdef1!" passes while "abcdef1!" or any text containing a space fails.
                Regex regxVeryStrongPassword = new Regex(@"^(?=.*\d)(?=.*[a-z])(?=.*[A-Z])(?=.*[~!@#$%^&\-_=+\[\{\]\}.])[0-9a-zA-Z~!@#$%^&\-_=+\[\{\]\}.]{8,}$");

                if (regxVeryStrongPassword.IsMatch(password))
                {
                    return ValidationResult.ValidResult;
                }
                else
                {
                    return new ValidationResult(false, "Password strength is not secure!" +
                                                    "must be length min 8 charatters with a number and special charatter.");
                }
            }
            catch (Exception e)
            {
                return new ValidationResult(false, "Illegal characters or " + e.Message);
            }
        }
    }
}
