/*
 * Validates a three-field password change form and sends it to the web API. Each text setter
 * raises CanExecuteChanged, so the command re-runs ChangePasswordCommandEnabled. That method
 * decides whether the command is enabled and also sets ErrorMessage to the first rule that fails.
 * When the command runs, PerformChange stays true while the request is pending. After the reply,
 * either an error popup or OnChangePasswordSuccessfully follows.
 */
using System;
using System.Text.RegularExpressions;
using PhoneBar.MotionAPI;
using PhoneBar.MotionAPI.Request;
using PhoneBar.GUI.GUIModels.MVVMHelpers;
using PhoneBar.MotionAPI.Response;

namespace PhoneBar.GUI.GUIModels
{
    public class ChangePasswordModel : BaseViewModel
    {
        public event EventHandler OnChangePasswordSuccessfully;
        protected void RaiseOnChangePasswordSuccessfully()
        {
            OnChangePasswordSuccessfully?.Invoke(this, EventArgs.Empty);
        }

        private string _oldPassword;
        private string _newPassword;
        private string _confirmPassword;
        /// <summary>
        /// True only while DoChangePassword is awaiting the server reply.
        /// </summary>
        private bool _performChange = false;
        private string _errorMessage;
        
        private RelayCommand _changePasswordCommand;

        public string OldPassword
        {
            get => _oldPassword;
            set
            {
                _oldPassword = value;
                RaisePropertyChanged(nameof(OldPassword));
                ChangePasswordCommand.RaiseCanExecuteChanged();
            }
        }
        public string NewPassword
        {
            get => _newPassword;
            set
            {
                _newPassword = value;
                RaisePropertyChanged(nameof(NewPassword));
                ChangePasswordCommand.RaiseCanExecuteChanged();
            }
        }
        public string ConfirmPassword
        {
            get => _confirmPassword;
            set
            {
                _confirmPassword = value;
                RaisePropertyChanged(nameof(ConfirmPassword));
                ChangePasswordCommand.RaiseCanExecuteChanged();
            }
        }
        public bool PerformChange 
        {
            get => _performChange;
            set
            {
                _performChange = value;
                RaisePropertyChanged(nameof(PerformChange));
            }
        }
        public string ErrorMessage
        {
            get => _errorMessage;
            set
            {
                _errorMessage = value;
                RaisePropertyChanged(nameof(ErrorMessage));
            }
        }

        /// <summary>
        /// Created on first access. The setters above also reach it, so the first property
        /// assignment is enough to build it.
        /// </summary>
        public RelayCommand ChangePasswordCommand
        {
            get
            {
                return _changePasswordCommand
                    ?? (_changePasswordCommand = new RelayCommand(DoChangePassword, 
                    ChangePasswordCommandEnabled));
            }
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, so only one message shows at
        /// a time. With all three fields empty it returns false without touching ErrorMessage,
        /// which keeps whatever text was last set.
        /// </summary>
        bool ChangePasswordCommandEnabled()
        {
            bool oldIsEmpty = string.IsNullOrEmpty(OldPassword);
            bool newIsEmpty = string.IsNullOrEmpty(NewPassword);
            bool confirmIsEmpty = string.IsNullOrEmpty(ConfirmPassword);
            if (oldIsEmpty && newIsEmpty && confirmIsEmpty)
                return false;
            bool IsValid = !oldIsEmpty;
            if (!IsValid)
            {
                ErrorMessage = "Old password is required!";
                return IsValid;
            }
            IsValid = IsValid && (!newIsEmpty);
            if (!IsValid)
            {
                ErrorMessage = "New password is required!";
                return IsValid;
            }
            IsValid = IsValid && (!confirmIsEmpty);
            if (!IsValid)
            {
                ErrorMessage = "Confirm password is required!";
                return IsValid;
            }
            // string.Equals is an ordinal, case-sensitive comparison, so "Abc" and "abc" count as
            // different.
            IsValid = IsValid && ConfirmPassword.Equals(NewPassword);
            if (!IsValid)
            {
                ErrorMessage = "Confirm password must be equal to new password!";
                return IsValid;
            }

            // The lookaheads require at least one digit, one lowercase letter, one uppercase
            // letter and one symbol from the listed set. The body allows only those characters, at
            // least 8 of them. "Passw0rd!" passes, "passw0rd!" fails for lack of an uppercase
            // letter, and "Pass w0rd!" fails because spaces are not allowed.
            string passwordRegExp = @"^(?=.*\d)(?=.*[a-z])(?=.*[A-Z])(?=.*[~!@#$%^&\-_=+\[\{\]\}.])[0-9a-zA-Z~!@#$%^&\-_=+\[\{\]\}.]{8,}$";
            Regex regex = new Regex(passwordRegExp);

            IsValid = IsValid && regex.IsMatch(NewPassword);
            if (!IsValid)
            {
                ErrorMessage = "The password must be at least 8 characters long and have 1 lowercase "
                                + "character, 1 uppercase character, 1 number and 1 special character ~!@#$%^&-_=+[{]}.\"";
                return IsValid;
            }
            // This is checked last, so a new password equal to the old one is only reported once
            // it already meets the complexity rule.
            IsValid = IsValid && (!OldPassword.Equals(NewPassword));
            if (!IsValid)
            {
                ErrorMessage = "The new password must be different to old password!";
                return IsValid;
            }
            // An empty message marks the form as valid.
            ErrorMessage = "";
            return IsValid;
        }

        /// <summary>
        /// Runs as an async void command action. The response is read only after the await, and its
        /// Result chooses between the BaseViewModel error popup and the success event.
        /// </summary>
        private async void DoChangePassword()
        {
            PerformChange = true;
            ChangePasswordResponse response = await App.WebApi.ChangePassword(new ChangePasswordRequest()
            {
                OldPassword = OldPassword,
                NewPassword = NewPassword
            });
            PerformChange = false;
            if (!response.Result.IsSuccessful())
            {
                RaiseOnErrorPopup(response.Result.ErrorMessage);
                return;
            }
            RaiseOnChangePasswordSuccessfully();
        }

        public ChangePasswordModel()
        {
            App.Logger.Debug("start!");
        }
    }
}
