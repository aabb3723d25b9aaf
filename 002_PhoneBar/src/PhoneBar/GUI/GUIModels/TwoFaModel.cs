/*
 * Drives a two-factor setup and verification view: bindable properties carry the agent id, secret,
 * QR image, messages, the typed code and a busy flag, and two lazily created commands call the web
 * API. Sending a code by email calls EnableTwoFaByEmail for AgentId when MfaSecret is non-empty
 * and SendTwoFaOtpByEmail otherwise. Verifying posts MfaCode and raises
 * OnTwoFaVerifiedSuccessfully on success, or shows an error, localizing the wrong-code case. Both
 * operations clear ErrorMessage and hold Working true while they run.
 */
namespace PhoneBar.GUI.GUIModels
{
    using GUIModels.MVVMHelpers;
    using MotionAPI.Response;
    using System;
    using System.Windows;
    using System.Windows.Media;

    public class TwoFaModel : BaseViewModel
    {
        private int _agentId;
        private bool _mfaEnable;
        private string _mfaSecret;
        private ImageSource _mfaQrcode;
        private string _mfaMessage;
        private string _mfaEnableMessage;
        private string _mfaSecretMessage;
        private string _mfaCode;
        private bool _working;
        private string _errorMessage;
        private RelayCommand _sendOtpByEmailCommand;
        private RelayCommand _verifyCodeCommand;

        /// <summary>
        /// Raised only from DoVerifyCode once the API reports success; handlers receive the full
        /// verify response in the args.
        /// </summary>
        public event TwoFaVerifiedSuccessfullyHandler OnTwoFaVerifiedSuccessfully;

        /// <summary>
        /// Checks for subscribers first, so raising with no handler attached does nothing.
        /// </summary>
        protected void RaiseOnTwoFaVerifiedSuccessfully(TwoFaCodeVerifyResponse res)
        {
            if (OnTwoFaVerifiedSuccessfully != null)
            {
                OnTwoFaVerifiedSuccessfully(this, new TwoFaVerifiedSuccessfullyArgs {Response = res});
            }
        }

        public class TwoFaVerifiedSuccessfullyArgs : EventArgs
        {
            public TwoFaCodeVerifyResponse Response { get; set; }
        }

        public delegate void TwoFaVerifiedSuccessfullyHandler(object sender, TwoFaVerifiedSuccessfullyArgs e);


        public int AgentId
        {
            get { return _agentId; }
            set
            {
                _agentId = value;
                RaisePropertyChanged("AgentId");
            }
        }

        public bool MfaEnable
        {
            get { return _mfaEnable; }
            set
            {
                _mfaEnable = value;
                RaisePropertyChanged("MfaEnable");
            }
        }

        public string MfaSecret
        {
            get { return _mfaSecret; }
            set
            {
                _mfaSecret = value;
                RaisePropertyChanged("MfaSecret");
            }
        }

        public ImageSource MfaQrcode
        {
            get { return _mfaQrcode; }
            set
            {
                _mfaQrcode = value;
                RaisePropertyChanged("MfaQrcode");
            }
        }

        public string MfaMessage
        {
            get { return _mfaMessage; }
            set
            {
                _mfaMessage = value;
                RaisePropertyChanged("MfaMessage");
            }
        }

        public string MfaEnableMessage
        {
            get { return _mfaEnableMessage; }
            set
            {
                _mfaEnableMessage = value;
                RaisePropertyChanged("MfaEnableMessage");
            }
        }

        public string MfaSecretMessage
        {
            get { return _mfaSecretMessage; }
            set
            {
                _mfaSecretMessage = value;
                RaisePropertyChanged("MfaSecretMessage");
            }
        }

        public string MfaCode
        {
            get { return _mfaCode; }
            set
            {
                _mfaCode = value;
                RaisePropertyChanged("MfaCode");
                // The verify command's enabled state depends on the code length, so it is
                // re-evaluated after every edit of the code.
                VerifyCodeCommand.RaiseCanExecuteChanged();
            }
        }

        public bool Working
        {
            get { return _working; }
            set
            {
                _working = value;
                RaisePropertyChanged("Working");
            }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                _errorMessage = value;
                RaisePropertyChanged("ErrorMessage");
            }
        }

        /// <summary>
        /// Created on first access and reused afterwards, so RaiseCanExecuteChanged reaches the
        /// same instance the view is bound to.
        /// </summary>
        public RelayCommand SendOtpByEmailCommand =>
            _sendOtpByEmailCommand ?? (_sendOtpByEmailCommand = new RelayCommand(
                                           DoSendOtpByEmail,
                                           SendOtpByEmailCommandEnabled
                                       ));

        public RelayCommand VerifyCodeCommand =>
            _verifyCodeCommand ?? (_verifyCodeCommand = new RelayCommand(
                                       DoVerifyCode,
                                       VerifyCodeCommandEnabled
                                   ));

        private bool SendOtpByEmailCommandEnabled()
        {
            return Working == false;
        }

        private bool VerifyCodeCommandEnabled()
        {
            // A null code gives null, which is not equal to 6, so the command stays disabled;
            // "12345" is disabled, "123456" enabled. Only the length is checked.
            return MfaCode?.Length == 6;
        }

        private async void DoSendOtpByEmail()
        {
            Working = true;
            ErrorMessage = null;

            SendTwoFaCodeByEmailResponse res = null;

            // A non-empty MfaSecret selects EnableTwoFaByEmail with AgentId; a null or empty one
            // selects SendTwoFaOtpByEmail, which takes no arguments.
            if (!string.IsNullOrEmpty(MfaSecret))
            {
                res = await App.WebApi.EnableTwoFaByEmail(AgentId);
            }
            else
            {
                res = await App.WebApi.SendTwoFaOtpByEmail();
            }

            // Failures show the API's error text as is; on success ErrorMessage stays null.
            if (!res.Result.IsSuccessful())
            {
                ErrorMessage = res.Result.ErrorMessage;
            }

            Working = false;
        }

        private async void DoVerifyCode()
        {
            Working = true;
            ErrorMessage = null;
            // Sends the code as typed; the command only allows this once MfaCode is six characters
            // long.
            TwoFaCodeVerifyResponse res = await App.WebApi.TwoFaOtpVerify(MfaCode);

            if (!res.Result.IsSuccessful())
            {
                // We do not use the API message because it is in English and MUST be localized.
                if (res.Result.ErrorMessage == "Wrong totp")
                {
                    // Reads the localized text from application resources; the as cast yields null
                    // if the resource is not a string.
                    ErrorMessage = Application.Current.FindResource("MFA_windows_Wrong_OTP") as string;
                }
                else 
                {
                    ErrorMessage = res.Result.ErrorMessage;
                }
            }
            else
            {
                // Handlers run synchronously here, before Working is reset below.
                RaiseOnTwoFaVerifiedSuccessfully(res);
            }

            Working = false;
        }
    }
}
